/*
 * Wraps ContentManager.Load in a Task; with no await inside, the load runs synchronously on the
 * caller's thread.
 */
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Content;

namespace ElysiumSkies.Common.Extensions
{
	public static class ContentManagerExtensions
	{
		public static async Task<T> LoadAsync<T>(this ContentManager content, string assetName)
		{
			return content.Load<T>(assetName);
		}
	}
}
