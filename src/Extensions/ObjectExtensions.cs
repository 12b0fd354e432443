namespace ElysiumSkies.Common.Extensions
{
	public static class ObjectExtensions
	{
		// Extension to support generic type conversions.
		public static T As<T>(this object input)
		{
			return (T)input;
		}
	}
}
