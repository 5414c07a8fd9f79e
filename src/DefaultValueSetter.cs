/// <summary>
/// Assigns fixed default attributes to piece and panel definitions. It tests the runtime type of
/// the passed object against a chain of subclasses and writes one hard-coded set of scores, flags,
/// timings and image names for the first type that matches. The two methods share no state, and
/// each writes only into the object it is given. Every branch allocates a new image-name array, so
/// two definitions never share one array, and changing one definition's list leaves the others as
/// they were. Because the chains use `is`, an instance of a derived type takes the branch of the
/// earliest listed type it derives from. A null argument, or one of a type not listed, matches no
/// branch and keeps all of its fields as they were.
/// </summary>
public static class DefaultValueSetter {

    /// <summary>
    /// Writes the full set of piece fields for the matched type, with the same sixteen assignments
    /// in every branch, so no field keeps an earlier value once a branch runs. Each branch replaces
    /// all of the object's values, including imageNames. To add a piece type, add a branch and set
    /// all sixteen fields, because a missing assignment silently keeps whatever the field held
    /// before. A type that derives from a listed type must be tested before its base, or the base
    /// branch takes it first.
    /// </summary>
    public static void SetPieceValue(PieceDefinition _pd) {
        // The basic piece is the only branch with ignoreShuffle false. Every other piece type sets
        // it to true.
        if (_pd is NormalPiece) {
            _pd.createScore = 60;
            _pd.destroyScore = 60;
            _pd.isFallable = true;
            _pd.isMatchable = true;
            _pd.ignoreShuffle = false;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            // hasMatchCondition is true only here and for HorizontalPiece, VerticalPiece,
            // BombPiece, SpecialFive and XPiece. Every other branch sets it to false.
            _pd.hasMatchCondition = true;
            // hasPerformPower is false in every piece branch, and retainmentTime and
            // destroyStartDelay are 0 in every branch, so these three values never differ by type
            // here.
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0f;
            _pd.destroyStartDelay = 0f;
            _pd.startDelay = 0f;
            _pd.sequenceDelay = 0f;
            // effectTime 0.35 is the longest effect time among the pieces and is shared only with
            // ChestKeyPiece.
            _pd.effectTime = 0.35f;
            // Seven names, one more than the six-color lists below. "block_skyblue" appears only
            // here. The lists that carry color suffixes keep the same order, red, yellow, green,
            // blue, purple, orange, so position n names the same color in each list.
            _pd.imageNames = new string[] { "block_red", "block_yellow", "block_green", "block_blue", "block_purple", "block_orange", "block_skyblue" };
        } else if (_pd is HorizontalPiece) {
            // createScore 120 is twice destroyScore 60. For the basic piece both values are 60.
            _pd.createScore = 120;
            _pd.destroyScore = 60;
            _pd.isFallable = true;
            _pd.isMatchable = true;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = true;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0f;
            _pd.destroyStartDelay = 0f;
            // startDelay and sequenceDelay are both 0.05 and effectTime is 0.1. BombPiece uses the
            // same three timings.
            _pd.startDelay = 0.05f;
            _pd.sequenceDelay = 0.05f;
            _pd.effectTime = 0.1f;
            _pd.imageNames = new string[] { "h_red", "h_yellow", "h_green", "h_blue", "h_purple", "h_orange" };
        } else if (_pd is VerticalPiece) {
            _pd.createScore = 120;
            _pd.destroyScore = 60;
            _pd.isFallable = true;
            _pd.isMatchable = true;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = true;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0f;
            _pd.destroyStartDelay = 0f;
            _pd.startDelay = 0.05f;
            _pd.sequenceDelay = 0.05f;
            _pd.effectTime = 0.1f;
            _pd.imageNames = new string[] { "v_red", "v_yellow", "v_green", "v_blue", "v_purple", "v_orange" };
        } else if (_pd is BombPiece) {
            // This is the only piece whose destroyScore (560) is higher than its createScore
            // (540).
            _pd.createScore = 540;
            _pd.destroyScore = 560;
            _pd.isFallable = true;
            _pd.isMatchable = true;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = true;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0f;
            _pd.destroyStartDelay = 0f;
            _pd.startDelay = 0.05f;
            _pd.sequenceDelay = 0.05f;
            _pd.effectTime = 0.1f;
            _pd.imageNames = new string[] { "bomb_red", "bomb_yellow", "bomb_green", "bomb_blue", "bomb_purple", "bomb_orange" };
        } else if (_pd is SpecialFive) {
            // isMatchable is false while hasMatchCondition stays true, a combination that only
            // this branch sets. startDelay 0.5 is ten times sequenceDelay 0.05 and the largest
            // start delay among the pieces.
            _pd.createScore = 600;
            _pd.destroyScore = 600;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = true;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0f;
            _pd.destroyStartDelay = 0f;
            _pd.startDelay = 0.5f;
            _pd.sequenceDelay = 0.05f;
            _pd.effectTime = 0.15f;
            // A single image with no color variants, unlike the color-suffixed lists of the other
            // special pieces.
            _pd.imageNames = new string[] { "rainbow" };
        } else if (_pd is IcePopPiece) {
            _pd.createScore = 0;
            _pd.destroyScore = 10000;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            // isDestroyable is false here, as it is for the other sinker types and FrogPiece.
            // These are the only piece branches that set it to false.
            _pd.isDestroyable = false;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0f;
            _pd.destroyStartDelay = 0f;
            _pd.startDelay = 0f;
            _pd.sequenceDelay = 0f;
            _pd.effectTime = 0f;
            _pd.imageNames = new string[] { "sinker_1" };
        } else if (_pd is IcecreamConePiece) {
            _pd.createScore = 0;
            _pd.destroyScore = 10000;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = false;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0f;
            _pd.destroyStartDelay = 0f;
            _pd.startDelay = 0f;
            _pd.sequenceDelay = 0f;
            _pd.effectTime = 0f;
            _pd.imageNames = new string[] { "sinker_2" };
        } else if (_pd is TimeBombPiece) {
            _pd.createScore = 0;
            _pd.destroyScore = 3000;
            _pd.isFallable = true;
            _pd.isMatchable = true;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0f;
            _pd.destroyStartDelay = 0f;
            _pd.startDelay = 0f;
            _pd.sequenceDelay = 0f;
            _pd.effectTime = 0f;
            _pd.imageNames = new string[] { "movebomb_red", "movebomb_yellow", "movebomb_green", "movebomb_blue", "movebomb_purple", "movebomb_orange" };
        } else if (_pd is SpiralSnowPiece) {
            _pd.createScore = 0;
            _pd.destroyScore = 60;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = true;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0f;
            _pd.destroyStartDelay = 0f;
            _pd.startDelay = 0f;
            _pd.sequenceDelay = 0f;
            _pd.effectTime = 0f;
            _pd.imageNames = new string[] { "boost_effect_absorber_1" };
        } else if (_pd is PenguinPiece) {
            _pd.createScore = 0;
            _pd.destroyScore = 1000;
            _pd.isFallable = true;
            _pd.isMatchable = true;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0f;
            _pd.destroyStartDelay = 0f;
            _pd.startDelay = 0f;
            _pd.sequenceDelay = 0f;
            _pd.effectTime = 0f;
            _pd.imageNames = new string[] { "climber_red", "climber_yellow", "climber_green", "climber_blue", "climber_purple", "climber_orange" };
        } else if (_pd is MysteryPiece) {
            _pd.createScore = 0;
            _pd.destroyScore = 100;
            _pd.isFallable = true;
            _pd.isMatchable = true;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0f;
            _pd.destroyStartDelay = 0f;
            _pd.startDelay = 0f;
            _pd.sequenceDelay = 0f;
            _pd.effectTime = 0.25f;
            _pd.imageNames = new string[] { "random_red", "random_yellow", "random_green", "random_blue", "random_purple", "random_orange" };
        } else if (_pd is ChameleonPiece) {
            _pd.createScore = 0;
            _pd.destroyScore = 60;
            _pd.isFallable = true;
            _pd.isMatchable = true;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0f;
            _pd.destroyStartDelay = 0f;
            _pd.startDelay = 0f;
            _pd.sequenceDelay = 0f;
            _pd.effectTime = 0.15f;
            // effectTime is 0.15 here, while the neighboring zero-timing color pieces other than
            // MysteryPiece use 0.
            _pd.imageNames = new string[] { "block_red", "block_yellow", "block_green", "block_blue", "block_purple", "block_orange" };
        } else if (_pd is YetiBallPiece) {
            _pd.createScore = 0;
            _pd.destroyScore = 50;
            _pd.isFallable = true;
            _pd.isMatchable = true;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0f;
            _pd.destroyStartDelay = 0f;
            _pd.startDelay = 0f;
            _pd.sequenceDelay = 0f;
            _pd.effectTime = 0f;
            _pd.imageNames = new string[] { "boss_attacker_red", "boss_attacker_yellow", "boss_attacker_green", "boss_attacker_blue", "boss_attacker_purple", "boss_attacker_orange" };
        } else if (_pd is GhostPiece) {
            _pd.createScore = 0;
            _pd.destroyScore = 0;
            _pd.isFallable = false;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0f;
            _pd.destroyStartDelay = 0f;
            _pd.startDelay = 0f;
            _pd.sequenceDelay = 0f;
            _pd.effectTime = 0f;
            _pd.imageNames = new string[] { "ghost_01", "ghost_02", "ghost_03", "ghost_04" };
        } else if (_pd is FrogPiece) {
            _pd.createScore = 0;
            _pd.destroyScore = 0;
            _pd.isFallable = false;
            _pd.isMatchable = true;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = false;
            _pd.isSlidableSide = true;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0f;
            _pd.destroyStartDelay = 0f;
            _pd.startDelay = 0f;
            _pd.sequenceDelay = 0f;
            _pd.effectTime = 0f;
            _pd.imageNames = new string[] { "frog_red", "frog_yellow", "frog_green", "frog_blue", "frog_purple", "frog_orange" };
        } else if (_pd is XPiece) {
            _pd.createScore = 100;
            _pd.destroyScore = 10;
            _pd.isFallable = true;
            _pd.isMatchable = true;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = true;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0f;
            _pd.destroyStartDelay = 0f;
            _pd.startDelay = 0.15f;
            _pd.sequenceDelay = 0.05f;
            _pd.effectTime = 0.15f;
            _pd.imageNames = new string[] { "x_red", "x_yellow", "x_green", "x_blue", "x_purple", "x_orange" };
        } else if (_pd is BlueberryPuddingPiece) {
            _pd.createScore = 0;
            _pd.destroyScore = 0;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = true;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0f;
            _pd.destroyStartDelay = 0f;
            _pd.startDelay = 0f;
            _pd.sequenceDelay = 0f;
            _pd.effectTime = 0f;
            _pd.imageNames = new string[] { "boost_effect_absorber_2_1", "boost_effect_absorber_2_2" };
        } else if (_pd is TeddyBearPiece) {
            _pd.createScore = 0;
            _pd.destroyScore = 10000;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = false;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0f;
            _pd.destroyStartDelay = 0f;
            _pd.startDelay = 0f;
            _pd.sequenceDelay = 0f;
            _pd.effectTime = 0.15f;
            _pd.imageNames = new string[] { "sinker_3" };
        } else if (_pd is TubePiece) {
            _pd.createScore = 0;
            _pd.destroyScore = 10000;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = false;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0f;
            _pd.destroyStartDelay = 0f;
            _pd.startDelay = 0f;
            _pd.sequenceDelay = 0f;
            _pd.effectTime = 0.15f;
            _pd.imageNames = new string[] { "sinker_4" };
        } else if (_pd is ChestKeyPiece) {
            _pd.createScore = 0;
            _pd.destroyScore = 0;
            _pd.isFallable = true;
            _pd.isMatchable = true;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0f;
            _pd.destroyStartDelay = 0f;
            _pd.startDelay = 0f;
            _pd.sequenceDelay = 0f;
            _pd.effectTime = 0.35f;
            _pd.imageNames = new string[] { "chestKey_red", "chestKey_yellow", "chestKey_green", "chestKey_blue", "chestKey_purple", "chestKey_orange" };
        } else if (_pd is RaspberryMacaroonPiece) {
            _pd.createScore = 0;
            _pd.destroyScore = 60;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = true;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = true;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0f;
            _pd.destroyStartDelay = 0f;
            _pd.startDelay = 0f;
            _pd.sequenceDelay = 0f;
            _pd.effectTime = 0f;
            _pd.imageNames = new string[] { "boost_effect_absorber_3" };
        } else if (_pd is SandboxPiece) {
            _pd.createScore = 0;
            _pd.destroyScore = 10000;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = false;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0f;
            _pd.destroyStartDelay = 0f;
            _pd.startDelay = 0f;
            _pd.sequenceDelay = 0f;
            _pd.effectTime = 0f;
            _pd.imageNames = new string[] { "sinker_5" };
        } else if (_pd is ToyCarPiece) {
            _pd.createScore = 0;
            _pd.destroyScore = 10000;
            _pd.isFallable = true;
            _pd.isMatchable = false;
            _pd.ignoreShuffle = true;
            _pd.isDestroyable = false;
            _pd.isSlidableSide = false;
            _pd.isSplashHitable = false;
            _pd.hasMatchCondition = false;
            _pd.hasPerformPower = false;
            _pd.retainmentTime = 0f;
            _pd.destroyStartDelay = 0f;
            _pd.startDelay = 0f;
            _pd.sequenceDelay = 0f;
            _pd.effectTime = 0f;
            _pd.imageNames = new string[] { "sinker_6" };
        }
    }

    /// <summary>
    /// Sets five panel fields per matched type by the same first-match chain. A null argument or an
    /// unlisted type changes nothing. A derived panel type must appear before its base type to get
    /// its own values.
    /// </summary>
    public static void SetPanelValue(PanelDefinition _pd) {
        // hasNoSkin is true for only three panels: this one, InvisibleObstructionPanel and
        // BlockerPanel.
        if (_pd is BasicPanel) {
            _pd.isFront = false;
            _pd.hasNoSkin = true;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            // A zero-length array, not null, so code that iterates it sees no entries instead of
            // failing.
            _pd.imageNames = new string[] { };
        } else if (_pd is EmptyPanel) {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = false;
            _pd.destroyScore = 0;
            // The entry is the four-character text "null", not a null reference, so the array has
            // length 1.
            _pd.imageNames = new string[] { "null" };
        } else if (_pd is FrostPanel) {
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            // destroyScore 50, shared with LockedPanel, the second highest after SnowmanPanel's
            // 100.
            _pd.destroyScore = 50;
            _pd.imageNames = new string[] { "covered_blocker_0", "covered_blocker_1" };
        } else if (_pd is LockedPanel) {
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 50;
            _pd.imageNames = new string[] { "wire" };
        } else if (_pd is SnowPanel) {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 20;
            _pd.imageNames = new string[] { "fixed_multi_blocker_0", "fixed_multi_blocker_1", "fixed_multi_blocker_2", "fixed_multi_blocker_3", "fixed_multi_blocker_4", "fixed_multi_blocker_5" };
        } else if (_pd is PortalA) {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "portalA" };
        } else if (_pd is PortalB) {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "portalB" };
        } else if (_pd is SnowmanPanel) {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            // destroyScore 100, the highest among the panels. It has three numbered images.
            _pd.destroyScore = 100;
            _pd.imageNames = new string[] { "increaser_0", "increaser_1", "increaser_2" };
        } else if (_pd is CagePanel) {
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "cage_0", "cage_1", "cage_2" };
        } else if (_pd is FactoryPanel) {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "obstacle_sm_screator_03" };
        } else if (_pd is CavePanel) {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "yeti_bg_01" };
        } else if (_pd is CreatorBombPanel) {
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "creator_bomb" };
        } else if (_pd is CreatorSpiralPanel) {
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "creator_spiral" };
        } else if (_pd is CreatorIcecreamPanel) {
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "creator_ice" };
        } else if (_pd is CreatorSpiralBombPanel) {
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "creator_spiral_bomb" };
        } else if (_pd is CreatorIcecreamBombPanel) {
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "creator_ice_bomb" };
        } else if (_pd is CreatorIcecreamSpiralPanel) {
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "creator_ice_spiral" };
        } else if (_pd is CakePanelA) {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "big_blocker_a", "big_blocker_a_1", "big_blocker_a_2" };
        } else if (_pd is CakePanelB) {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "big_blocker_b", "big_blocker_b_1", "big_blocker_b_2" };
        } else if (_pd is CakePanelC) {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "big_blocker_c", "big_blocker_c_1", "big_blocker_c_2" };
        } else if (_pd is CakePanelD) {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "big_blocker_d", "big_blocker_d_1", "big_blocker_d_2" };
        } else if (_pd is ConveyorPanel) {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "conveyer_1" };
        } else if (_pd is InvisibleObstructionPanel) {
            _pd.isFront = false;
            _pd.hasNoSkin = true;
            _pd.hasDefaultPanel = false;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { };
        } else if (_pd is ColorBlockPanel) {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "colorblock_red", "colorblock_yellow", "colorblock_green", "colorblock_blue", "colorblock_purple", "colorblock_orange" };
        } else if (_pd is BlockerPanel) {
            _pd.isFront = false;
            _pd.hasNoSkin = true;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "blocker" };
        } else if (_pd is LockedChestPanel) {
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "locked_opener_0", "locked_opener_1", "locked_opener_2", "locked_opener_3", "locked_opener_4" };
        } else if (_pd is CreatorChestKeyPanel) {
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "creator_chestkey" };
        } else if (_pd is CreatorIcecreamChestKeyPanel) {
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "creator_ice_key" };
        } else if (_pd is CreatorSpiralChestKeyPanel) {
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "creator_spiral_key" };
        } else if (_pd is CreatorBombChestKeyPanel) {
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "creator_bomb_key" };
        } else if (_pd is StarFruitTreePanel) {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "tree_0", "tree_1", "tree_2" };
        } else if (_pd is CreatorMacaroonPanel) {
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "creator_macaroon" };
        } else if (_pd is CreatorMacaroonIcecreamPanel) {
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "creator_ice_macaroon" };
        } else if (_pd is CreatorMacaroonBombPanel) {
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "creator_macaroon_bomb" };
        } else if (_pd is CreatorMacaroonChestKeyPanel) {
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "creator_macaroon_chestkey" };
        } else if (_pd is FruitsPizzaPanelA) {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "big_blocker2_a", "big_blocker2_a_1", "big_blocker2_a_2" };
        } else if (_pd is FruitsPizzaPanelB) {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "big_blocker2_b", "big_blocker2_b_1", "big_blocker2_b_2" };
        } else if (_pd is FruitsPizzaPanelC) {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "big_blocker2_c", "big_blocker2_c_1", "big_blocker2_c_2" };
        } else if (_pd is FruitsPizzaPanelD) {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "big_blocker2_d", "big_blocker2_d_1", "big_blocker2_d_2" };
        } else if (_pd is WellPanel) {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "well_0", "well_1", "well_2" };
        } else if (_pd is PayDirtPanel) {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 20;
            _pd.imageNames = new string[] { "dirt_0", "dirt_1", "dirt_2" };
        } else if (_pd is DirtPanel) {
            _pd.isFront = false;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = true;
            _pd.destroyScore = 20;
            _pd.imageNames = new string[] { "dirt0", "dirt1", "dirt2" };
        } else if (_pd is CreatorPanel) {
            _pd.isFront = true;
            _pd.hasNoSkin = false;
            _pd.hasDefaultPanel = false;
            _pd.destroyScore = 0;
            _pd.imageNames = new string[] { "null" };
        }
    }
}
