namespace ElysiumSkies.Common.Data.Objects
{
	/// <summary>
	/// How a trigger is set off; it is passed where Trigger takes its tile index, and a trigger
	/// stepped on shows no tile of its own (-1), like the other floor triggers.
	/// </summary>
	public static class TileActivationTypes
	{
		public const int StepOn = -1;
	}
}
