/// <summary>
/// UI messages raised by the game server's item answers (param in brackets).
/// </summary>
public class ItemMsgTypes
{
    // An item definition arrived into mItemDesp2 (its type id).
    public const int ITEM_DESP = 0x0601;
    // The role's items changed.
    public const int ITEMS_CHANGED = 0x0602;
    // Two gem stones were fused (the fused gem's type id).
    public const int GEM_FUSION = 0x0603;
    // The equipment compound preview ("typeId_rate").
    public const int EQUIP_COMPOSITE_PREVIEW = 0x0604;
    // The equipment compound is done: first the list is rebuilt, then the result shown ("typeId").
    public const int EQUIP_COMPOSITE_RESULT = 0x0605;
    public const int EQUIP_COMPOSITE_SUCCESS = 0x0606;
}
