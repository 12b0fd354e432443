/*
 * Declares twelve values numbered 0 (World) to 11 (Intro) by position, so inserting a member
 * renumbers every later one.
 */
namespace ElysiumSkies.Common.Maps
{
    public enum MapNames
    {
        World,
        Procia,
        ProciaMine,
        ProciaMine2,
        TravellersCave,
        Shipwreck,
        ItharaSouth,
        ItharaSouthInterior,
        ProciaInterior,
        BetwixtTower,
        BetwixtTowerInterior,
        Intro
    }
}
