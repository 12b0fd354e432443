/*
 * Holds the animation name string used by the pickaxe attack.
 */
namespace ElysiumSkies.Common.Data
{
    public static class AnimationNames
    {
        public static string PickaxeAttack = "PickaxeAttack";
    }
}
