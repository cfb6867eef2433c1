namespace InterMsg
{
    /// <summary>
    /// The definition of an item type.
    /// </summary>
    public class InterItemDef
    {
        public int mTypeID;
        public int mIconID;
        public int mLuck;
        public int mCompositeId;
        public string mName;
        public string mDesp;

        // Type id ranges: worn equipment 10000..139999, of which magic (green) equipment
        // 110000..119999, soul equipment 120000..129999 and gem stones 130000..139999.
        public static bool IsEquipment(int typeId)
        {
            return typeId >= 10000 && typeId < 140000;
        }

        public static bool IsMagicEquipment(int typeId)
        {
            return typeId >= 110000 && typeId < 120000;
        }

        public static bool IsYuanShenEquip(int typeId)
        {
            return typeId >= 120000 && typeId < 130000;
        }

        public static bool IsGemStone(int typeId)
        {
            return typeId >= 130000 && typeId < 140000;
        }
    }
}
