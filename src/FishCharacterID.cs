/// <summary>
/// The characters that speak. None is the default, so an unset facingChar finds no character.
/// </summary>
public enum FishCharacterID
{
    None,
    Hero,
    FishShopkeeper,
    HookShopkeeper,
    HaterGull,
    HaterCrab,
}
