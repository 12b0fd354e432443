/*
 * Holds one monster's combat stats, rewards, spells and a texture for each battle state. Update
 * turns the ratio of HP to MaxHP into a State, and Texture reads that state to choose the image,
 * so Update should run before drawing. The fluent setters return the same instance, so stats can
 * be chained while an enemy is built. DoAttack rolls against the current player's Defense and
 * returns the damage as an AttackResult.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace ElysiumSkies.Common.Data.Objects
{
	/// <summary>
	/// Represents a monster in the game.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Enemy : ICloneable, ITargetable
	{
		public EnemyNames Id { get; set; }
		public string Name { get; set; }
		public int HP { get; set; }
		public int MP { get; set; }
		public int MaxHP { get; set; }
		public int MaxMP { get; set; }
		public int Attack { get; set; }
		public int Defense { get; set; }
		public int Experience { get; set; }
		public int Gold { get; set; }
		public int Level { get; set; }
		public string FlavorText { get; set; }
		public AttackResult AttackResult { get; set; }
		public Dictionary<SpellNames, Spell> Spells { get; set; }
		public Dictionary<IDroppable, int> Drops { get; set; }
		public EnemyBattleStates State { get; set; }
		public Dictionary<EnemyBattleStates, Texture2D> Textures { get; set; }
		/// <summary>
		/// Textures must hold an entry for every state Update can set, or this dictionary lookup
		/// throws.
		/// </summary>
		public Texture2D Texture { get { return Textures[State]; } }

		public Enemy(string name, EnemyNames id)
		{
			Name = name;
			Id = id;
			State = EnemyBattleStates.Full;
			Textures = new Dictionary<EnemyBattleStates, Texture2D>();
			Drops = new Dictionary<IDroppable, int>();
			FlavorText = "";
			Spells = new Dictionary<SpellNames, Spell>();
		}

		public object Clone()
		{
			// MemberwiseClone is shallow, so a clone shares the Spells, Drops and Textures
			// dictionaries with its source.
			return MemberwiseClone();
		}

		public T Clone<T>()
		{
			return (T)MemberwiseClone();
		}

		public virtual void LoadContent(ContentManager content)
		{
		}

		public virtual void Update(GameTime gameTime)
		{
			// The thresholds are compared as floats. With MaxHP 100: HP 80 gives Full, 75 gives
			// Percent75, 50 gives Percent50, 25 gives Percent25, and 0 or below gives Dead.
			var seventyFivePercent = MaxHP * 0.75f;
			var fiftyPercent = MaxHP * 0.50f;
			var twentyFivePercent = MaxHP * 0.25f;

			if (HP > seventyFivePercent)
			{
				State = EnemyBattleStates.Full;
			}
			else if (HP > fiftyPercent && HP <= seventyFivePercent)
			{
				State = EnemyBattleStates.Percent75;
			}
			else if (HP > twentyFivePercent && HP <= fiftyPercent)
			{
				State = EnemyBattleStates.Percent50;
			}
			else if (HP > 0 && HP <= twentyFivePercent)
			{
				State = EnemyBattleStates.Percent25;
			}
			else if (HP <= 0)
			{
				State = EnemyBattleStates.Dead;
			}

			// With Gore off, State is forced back to Full, so only the Full texture is shown and
			// State never reads Dead.
			if (!Globals.Gore)			
				State = EnemyBattleStates.Full;
		}

		public virtual void PlaySoundGotHit()
		{

		}

		public virtual void PlaySoundAttack()
		{
				
		}

		public virtual void PlaySoundMiss()
		{	
		}

		public virtual void PlaySoundDie()
		{
		}

		#region Fluent Interface Methods
		public Enemy HPIs(int hp)
		{
			HP = hp;
			return this;
		}

		public Enemy MPIs(int mp)
		{
			MP = mp;
			return this;
		}

		public Enemy AttackIs(int attack)
		{
			Attack = attack;
			return this;
		}

		public Enemy DefenseIs(int defense)
		{
			Defense = defense;
			return this;
		}

		public Enemy GivesExperience(int exp)
		{
			Experience = exp;
			return this;
		}

		public Enemy GivesGold(int gold)
		{
			Gold = gold;
			return this;
		}
		#endregion

		public virtual AttackResult DoAttack()
		{
			var player = Globals.Player;
			// Attack is added twice, so the hit check is a d20 roll plus double Attack against the
			// player's Defense.
			var playerIsHit = Globals.RollD20() + Attack + Attack >= player.Defense;
			// A miss keeps damage at 0; a random amount is drawn only on a hit.
			var damage = 0;
			if (playerIsHit)
				damage = Globals.Random.Next(1, Attack);

			return new AttackResult
			{
				Damage = damage,
				AttackType = AttackType.Normal
			};
		}

		public virtual void UpdateAttack(GameTime gameTime)
		{
		}

		public virtual void DrawAttack(GameTime gameTime, SpriteBatch spriteBatch)
		{
		}
	}
}
