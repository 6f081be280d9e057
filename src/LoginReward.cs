/// <summary>
/// 每日登录奖励：第 iDay 天可领取的物品
/// </summary>
public class LoginReward
{
    public int iDay;
    public Goods[] goods;
    public bool isProps;

    public LoginReward()
    {
    }

    /// <summary>
    /// s is "id:count,id:count", as Goods.Parse reads it.
    /// </summary>
    public void InitGoods(string s)
    {
        goods = Goods.Parse(s);
    }

    /// <summary>
    /// Grants every good of the day once.
    /// </summary>
    public void HandleGetGoods()
    {
        Props[] props = null;
        for (int i = 0; i < goods.Length; i++)
        {
            goods[i].HandleGetGoods(ref props, 1, false);
        }
    }

    public void LoadIcon()
    {
        for (int i = 0; i < goods.Length; i++)
        {
            goods[i].LoadIcon(false);
        }
    }

    public void FreeIcon()
    {
        for (int i = 0; i < goods.Length; i++)
        {
            goods[i].LoadIcon(true);
        }
    }
}
