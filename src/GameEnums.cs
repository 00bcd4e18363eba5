/// <summary>
/// Enums of the game. Values stored as numbers (saves, JSON, the inspector) keep their order.
/// </summary>
public enum GameTypes
{
    FREE_RIDE,
    DANCING,
    HOPPING,
    RACE,
}

public enum DanceControl
{
    SHOW,
    CLASSIC,
    RENEWAL,
    SIMPLE,
}

/// <summary>
/// The hop moves are 1..5; 0 is no move.
/// </summary>
public enum DanceMoves
{
    NONE,
    HOP_FRONT,
    HOP_BACK,
    HOP_LEFT,
    HOP_RIGHT,
    HOP_FULL,
}

/// <summary>
/// The names equal the currency ids written as strings ("GOLD_CURRENCY_ITEM_ID" ...).
/// </summary>
public enum CurrencyItemID
{
    MONEY_CURRENCY_ITEM_ID,
    GOLD_CURRENCY_ITEM_ID,
    EXPERIENCE,
    RESPECT,
    CAR_ITEM,
}

public enum CarPartType
{
    BODY,
    BODY_ALT,
    GLASSES,
    RIMS,
    RIMS_ALT,
}

/// <summary>
/// The paint finish; each has a material at Resources "Cars/CarsMaterials/Body/&lt;name&gt;".
/// </summary>
public enum ColorType
{
    GLOSSY,
    MATTE,
    METALLIC,
}

public enum DecalSide
{
    LEFT,
    RIGHT,
    TOP,
}

public enum DecalCategory
{
    PINSTRIPES,
}

public enum TuningDetailStates
{
    WHEEL_ARCH,
    TIRES,
    CONTINENTAL_KITS,
    CURB_FEELERS,
    COOLERS,
    RIMS,
    DECALS,
    PAINT,
    VISORS,
}

public enum ActionWithProduct
{
    NONE,
    ADDED,
    REMOVED,
    CHANGED,
}

public enum WheelSide
{
    LEFT,
    RIGHT,
}

public enum GarageStarterState
{
    GARAGE,
    AUTODEALER,
}

public enum SymetryType
{
}

public enum MusicPlayerCategory
{
    GAME_MUSIC,
    USER_MUSIC,
}

/// <summary>
/// Saved as a number: 0 is the control a new player gets.
/// </summary>
public enum SteeringType
{
    BUTTONS,
    STEERING_WHEEL,
    ACCELEROMETER,
}

/// <summary>
/// The free ride camera views in the order the camera button cycles them; COUNT closes the cycle.
/// </summary>
public enum FreeRideCameraState
{
    ORBIT,
    FOLLOW,
    HOOD,
    COUNT,
}

/// <summary>
/// NONE means a traffic car of any type.
/// </summary>
public enum TrafficCarType
{
    NONE,
}

/// <summary>
/// One member a language file.
/// </summary>
public enum Languages
{
    English,
    Russian,
}
