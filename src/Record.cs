/// <summary>
/// 存档信息: the values of one saved game beside the player's own.
/// </summary>
public class Record
{
    public Player currPlayer;
    public int Coins;
    public int Ingot;
    // A fresh mask each session; the save writes it beside the masked amounts.
    public int RandomValue = new System.Random().Next(1, 0x7fff);
    public int iUsedCoins;
    public int iUsedIngot;
    public bool doubleDrop;
    public bool doubleExp;
    public bool canAutoFight;
    public int BossMoney;
    public int AthleticsMoney;
}
