/// <summary>
/// The menus MainMenuHud swaps between.
/// </summary>
public enum eMenus { mainMenu, options, credits, hs }

/// <summary>
/// Graphics quality levels; Options maps them to the slider values 0, 0.5 and 1.
/// </summary>
public enum eQuality { Low = 0, Mid = 1, High = 2 }

public enum eGfxPreset { Low, Android, Ipad1, Ipad2, WebPlayer }

public enum eSize { Mobile, Large }

public enum ePowerups { horseshoe, cake, carrot }

/// <summary>
/// Values under 5 are the five gameplay hint slots (Hint type 0, index 0 to 4); 5 to 7 are the
/// power-up hints (Hint type 1). Slot 2 holds the web player's tip or, on mobile, the index -1 hint.
/// </summary>
public enum HintType { followSpark = 0, deliverGift = 1, useArrows = 2, hurry = 3, doubleScore = 5, fasterSledge = 6, betterHandling = 7 }
