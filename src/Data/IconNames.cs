/*
 * Icon identifiers grouped by sheet. Every member except None is numbered implicitly in
 * declaration order, starting at 0. Because the values depend on position, inserting, removing or
 * reordering a member shifts every later number, and a number kept from before such a change then
 * names a different member. Some names also exist in ItemNames or ArmorNames with other numbers,
 * so converting between those enums must match by name, not by cast.
 */
namespace ElysiumSkies.Common.Data
{
    public enum IconNames
    {
        // Jewelry
        Medal01, Medal02, Medal03, Medal04, Necklace01, Necklace02, Necklace03, Necklace04, Necklace05, Necklace06, Necklace07,
        /// <summary>
        /// The jewelry group ends here with Ring02 at 13, so it covers values 0 through 13.
        /// </summary>
        Necklace08, Ring01, Ring02,

        // Armor Pieces
        Armor04, Armor05, Armour01, Armour02, Armour03,

        // Clothing
        Clothing01, Clothing02, Shoes01, Shoes02, Shoes03, Shoes04, Shoes05, Shoes06, Shoes07,

        /// <summary>
        /// These follow the clothing group, which ends at Shoes07 with value 27, so Elm01 is 28 and
        /// Elm04 is 30.
        /// </summary>
        Elm01, Elm03, Elm04,

        /// <summary>
        /// Hat01 and Hat02 take the values 31 and 32.
        /// </summary>
        Hat01, Hat02,

        // Sheilds
        Bones02, Bones03, Gold01, Gold02, Metal01, Metal02, Metal03, Metal04, Metal05, Metal06, Metal07, Metal08, Metal09,
        /// <summary>
        /// The shield group runs from Bones02 at 33 to Wood04 at 49, so Agate, the first misc
        /// member, is 50.
        /// </summary>
        Wood01, Wood02, Wood03, Wood04,

        // Misc
        Agate, Amethist, Antidote, BatWing, BirdsBeak, Bone, Book, Bottle01, Bottle02, Bottle03, Bottle04, BronzeBar,
        BronzeCoin, Cannon01, Cannon02, Cannon03, Cannon04, Cannon05, Chest01, Chest02, Clock, Clover, Coal, Crystal01,
        Crystal02, Crystal03, Banana, Bread, Carrot, Cheese, Cherry, Fish, Grapes, GreenGrapes, GreenPepper, Lemon,
        Meat, Mulberry, Mushroom, Nut, Orange, Pear, Pie, Pineapple, Radish, RawFish, RawMeat, RedPepper, Strawberry, Watermellon,
        YellowPepper, Diamond, Eye, Fabric, Fang, Feather01, Feather02, FishTail, FoxTail, FrogLeg, GoldBar, GoldCoin,
        Ink, IronBall, Jade, Key01, Key02, Key03, Key04, Key05, Key06, Key07, Leaf, Map, Mirror, Opal, RabbitPaw,
        Rock01, Rock02, Rock03, Rock04, Rock05, Ruby, Sapphire, ScorpionClaw, Scroll, Scroll02, SilverBar, SilverCoin,
        SnailShell, SolidShell, Telescope, Tentacle, Torch01, Torch02, Water, WolfFur,

        // Scells Sheets
        Blue01, Blue02, Blue03, Blue04, Blue05, Blue06, Blue07, Blue08,
        Green01, Green02, Green03, Green04, Green05, Green06,
        Medicine01, Medicine02, Medicine03, Medicine04, Medicine05, Medicine06, Medicine07, Medicine08, Medicine09,
        Orange01, Orange02, Orange03, Orange04, Orange05, Orange06,
        Pink01, Pink02, Pink03, Pink04, Pink05, Pink06, Pink07, Pink08,
        Red01, Red02, Red03, Red04, Red05, Red06, Red07,
        White01, White02, White03, White04, White05,
        Yellow01, Yellow02, Yellow03, Yellow04, Yellow05, Yellow06, Yellow07, Yellow08,

        // Weapon Sheets
        Axe01, Axe02, Axe03, Axe04, Axe05, Axe06, Axe07, Bow01, Bow02, Bow03, Bow04, Bow05, Bow06, Bow07, Bow08, Bow09,
        Bow10, Bow11, Bow12, Bow13, Bow14, Buff01, Buff02, Buff03, Buff04, Buff05, Buff06, Buff07, Buff08, Buff09, Buff10,
        Buff11, Buff12, Buff13, Buff14, Dagger02, Dagger03, Dagger04, Dagger05, Dagger06, Earth01, Earth02, Earth03, Earth04,
        Earth05, Earth06, Earth07, Fire01, Fire02, Fire03, Fire04, Fire05, Fire06, Fire07, Fire08, Holy01, Holy02, Holy03,
        Holy04, Holy05, Holy06, Holy07, Holy08, Holy09, Holy10, Ice01, Ice02, Ice03, Ice04, Ice05, Ice06, Ice07, Ice08,
        Ice09, Light01, Light02, Light03, Light04, Magic01, Magic02, Magic03, Magic04, Magic05, Magic06, Magic07, Magic08,
        Magic09, Magic10, Magic11, Physic01, Physic02, Poison01, Poison02, Poison03, Poison04, Poison05, Poison06, Poison07,
        Poison08, Poison09, Shadow01, Shadow02, Shadow03, Shadow04, Shadow05, Shadow06, Shadow07, Shadow08, Shadow09, Shadow10,
        Shadow11, Shadow12, Shadow13, Shadow14, Shadow15, Shadow16, Sword01, Sword02, Sword03, Sword04, Sword05, Sword06,
        Sword07, Sword08, Sword09, Sword10, Sword15, Sword16, Sword17, Sword18, Sword19, Sword20, Sword21, Thunder01, Thunder02,
        Thunder03, Thunder04, Thunder05, Thunder06, Thunder07, Water01, Water02, Water03, Water04, Water05, Water06, Water07,
        Wind01, Wind02, Wind03, Wind04, Wind05, Wind06, Wind07,

        // Individual Sheets
        Axe001, Axe002, Axe003, Axe004, Axe005, Axe006, Axe007, Axe008, Axe009, Axe010, Axe011, Axe012, Axe013, Axe014,
        /// <summary>
        /// Bow01b to Bow17b are distinct members, separate from Bow01 to Bow14 in the weapon sheets
        /// above.
        /// </summary>
        Book01, Book02, Book03, Book04, Book05, Book06, Book07, Bow01b, Bow02b, Bow03b, Bow04b, Bow05b, Bow06b, Bow07b,
        Bow08b, Bow09b, Bow10b, Bow11b, Bow12b, Bow13b, Bow14b, Bow15b, Bow16b, Bow17b, Dagger001, Dagger002, Dagger003,
        Dagger004, Dagger005, Dagger006, Dagger007, Dagger008, Dagger009, Dagger010, Dagger011, Dagger012, Dagger013, Dagger014,
        Dagger015, Dagger016, Dagger017, Dagger018, Dagger019, Dagger020, Dagger021, Fist001, Fist002, Fist003, Fist004, Fist005,
        /// <summary>
        /// Axe, Bow, Dagger, Mace, Spear and Sword without digits are members of their own, with
        /// values different from numbered icons such as Axe001.
        /// </summary>
        Axe, Bow, Dagger, Mace, Spear, Sword, Gun001, Gun002, Gun003, Mace001, Mace002, Mace003, Mace004, Mace005, Mace006, Mace007,
        Mace008, Mace009, Mace010, Mace011, Mace012, Mace013, Mace014, Mace15, Mace16, Spear001, Spear002, Spear003, Spear004,
        Spear005, Spear006, Spear007, Spear008, Spear009, Spear010, Spear011, Spear012, Spear013, Spear014, Staff01, Staff02,
        Staff03, Staff04, Staff05, Staff06, Staff07, Staff08, Sword001, Sword002, Sword003, Sword004, Sword005, Sword006,
        Sword007, Sword008, Sword009, Sword010, Sword011, Sword012, Sword013, Sword014, Sword015, Sword016, Sword017, Sword018,
        Sword019, Sword020, Sword021, Sword022, Throw001, Throw002, Throw003, Throw004, Throw05, SigilShield, NoShield, Bag,
        /// <summary>
        /// ChainMail and ArmorOfTheWinds share their names with ArmorNames members, but there they
        /// are 3 and 7, not these positional values.
        /// </summary>
        CopperSword, BronzeSword, ShieldOfTheWinds, ChainMail, ArmorOfTheWinds, LeftArrow, RightArrow, Gear, Combat, Cancel,
        /// <summary>
        /// Pickaxe is 6 in ItemNames, far below its position here.
        /// </summary>
        Pickaxe, Chat, Check, Bag2, Buy, Sell, CoinPurse, Save, Map2, QuillBook, Book2, Load, Pointer, Run, ShiftUp, ShiftDown,
        ArrowUp, ArrowDown, ArtGallery, BronzeMerit, SilverMerit, GoldMerit, DiamondMerit, PlatinumMerit, Slot1Delete, Slot2Delete,
        Slot3Delete, Slot4Delete, Slot5Delete, Inventory, SmallControl, MediumControl, LargeControl, Center, CancelDialog,
        /// <summary>
        /// BetwixtWand and the four wind sigils are 7 and 9 to 12 in ItemNames; here they take much
        /// higher positional values.
        /// </summary>
        UsePickaxe, TalkMerchant, TalkInn, BetwixtWand, NorthWindSigil, SouthWindSigil, EastWindSigil, WestWindSigil,
        ZoomReset, ZoomIn, ZoomOut, LeftArrow2, RightArrow2,

        /// <summary>
        /// Implicit numbering continues through these last members. If any of them reached 899, it
        /// would share its value with None.
        /// </summary>
        GreenNote, BlueNote, YellowNote, PinkNote, RedNote, PurpleNote, BlackNote, ResetArtGallery, Interaction,

        /// <summary>
        /// None is fixed at 899 and does not move when members are added above it; a member
        /// declared after it would get 900.
        /// </summary>
        None = 899,
    }
}
