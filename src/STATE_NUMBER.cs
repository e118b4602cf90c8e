/// <summary>
/// Shared int constants. Coin and Egg are Egg.EggGet's coindia (0 feathers, 1 diamonds);
/// ReceiveDouble is Trophy.DiaGet's start position of the ad-diamond button.
/// </summary>
public static class STATE_NUMBER
{
    public const int Coin = 0;
    public const int Egg = 1;
    public const int ReceiveDouble = 10;
}
