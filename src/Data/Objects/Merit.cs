/*
 * Describes a merit badge with a tier, secrecy flag and unlock state. TypeIcon maps the tier to a
 * ribbon rectangle in the UI icon atlas, and Validate decides whether the merit's condition is
 * met.
 */
using ElysiumSkies.Common.UI;
using Microsoft.Xna.Framework;

namespace ElysiumSkies.Common.Data.Objects
{
	/// <summary>
	/// Represents a merit badge that the player can acquire by doing certain actions.
	/// </summary>
	public class Merit
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public string Icon { get; set; }
		public MeritType Type { get; set; }
		public bool IsSecret { get; set; }
		public string Description { get; set; }
		public bool IsUnlocked { get; set; }

		public Rectangle TypeIcon
		{
			get
			{
				var atlas = Database.UserInterfaceTextureAtlases
										 [TextureNames.UIIcons];

				// Each switch checks only one tier. Any Type not listed here falls through to the
				// Bronze ribbon at the end.
				switch (Type)
				{
					case MeritType.Bronze:
						return atlas[UIIcons.BronzeRibbon];
				}

				switch (Type)
				{
					case MeritType.Silver:
						return atlas[UIIcons.SilverRibbon];
				}

				switch (Type)
				{
					case MeritType.Gold:
						return atlas[UIIcons.GoldRibbon];
				}

				switch (Type)
				{
					case MeritType.Diamond:
						return atlas[UIIcons.DiamondRibbon];
				}

				switch (Type)
				{
					case MeritType.Platinum:
						return atlas[UIIcons.PlatinumRibbon];
				}

				return atlas[UIIcons.BronzeRibbon];
			}
		}

		public virtual bool Validate()
		{
			// The base merit never validates; a subclass must override this method to be able to
			// return true.
			return false;
		}
	}
}
