/// <summary>
/// Item slot limits of a role.
/// </summary>
public enum RoleItemLimit
{
    TOTAL_ROLE_ITEM_NUM = 100,
}
