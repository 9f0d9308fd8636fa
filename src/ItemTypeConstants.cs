/// <summary>
/// Item type codes as plain int constants from 0 to 11, with None at 0; nothing here checks that a
/// stored int falls within this range.
/// </summary>
public static class ItemTypeConstants {
    public const int None = 0;
    public const int Rainbow = 1;
    public const int AddThreeSteps = 2;
    public const int LineBomb = 3;
    public const int Hammer = 4;
    public const int AddFiveSteps = 5;
    public const int MagicWand = 6;
    public const int ReOrder = 7;
    public const int Swap = 8;
    public const int AddOneEnergy = 9;
    public const int AddFiveEnergy = 10;
    public const int AddInfinityEnergy = 11;
}
