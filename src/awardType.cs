/// <summary>
/// What the airdrop flyer gives (Award).
/// </summary>
public enum awardType
{
    FourCar,
    AddMoneySpeed
}
