/// <summary>
/// PlayerPrefs keys of the saved game.
/// </summary>
public static class RecordId
{
    public const string LAST_EXIT_TIME = "last_exit_time";
    public const string PLAYER_CURR_COINS = "player_curr_coins";
    public const string PLAYER_CURR_INGOT = "player_curr_ingot";
    /// <summary>
    /// Key of the record's RandomValue, stored beside the coin and ingot amounts.
    /// </summary>
    public const string PLAYER_MONEY_RANDOM = "player_money_random";
    public const string PLAYER_USED_COINS = "player_used_coins";
    public const string PLAYER_USED_INGOT = "player_used_ingot";
    public const string PLAYER_ATTR_DATA = "player_attr_data";
    public const string DOUBLE_DROP_STATE = "double_drop_state";
    public const string DOUBLE_AWARD_STATE = "double_award_state";
    public const string AUTO_FIGHT_STATE = "auto_fight_state";
    public const string SKILL_STATE = "skill_state";
    public const string LOGIN_DAY = "login_day";
    public const string DAY_MISSION_STATE = "day_mission_state";
    public const string ACHIEVEMENT_STATE = "achievement_state";
    public const string FASHION_STATE = "fashion_state";
    /// <summary>
    /// PetManager.SaveHadPet writes the owned pet ids here as "id|id"; LoadHadPet reads them back
    /// before the battle order.
    /// </summary>
    public const string PET_STATE = "pet_state";
    /// <summary>
    /// The battle order, whose first id is the current pet; on load only owned pets are kept, at
    /// most three.
    /// </summary>
    public const string PET_BATTLE = "pet_battle";
    /// <summary>
    /// PropsManager's held props as "id,count|id,count", led by the boss and arena money.
    /// </summary>
    public const string HAD_PROPS = "had_props";
    public const string HAD_STORE = "had_store";
    public const string GIFT_TIP_STATE = "gift_tip_state";
    public const string DIG_STATE = "dig_state";
}
