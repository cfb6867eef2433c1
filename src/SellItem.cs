/*
 * Represents one item placed in the NPC shop's sell panel and lets the player drag it out again.
 * On Start it reports its inventory position and count to the equipment panel. Holding it over one
 * second without dragging detaches it from the scroll list. On release, it leaves the sell panel's
 * paired lists, goes back to the equipment panel or is re-created in the sell panel depending on
 * the drop point, and then destroys itself.
 */
using UnityEngine;
using InterMsg;

public class SellItem : MonoBehaviour
{
    //当前数量
    public int Num = 1;
    public UILabel ZipNum;
    public UITexture Sprite;
    public InterItem It;
    public NpcShopController _NpcShopController;

    public UIDragObject DragObject;
    public UIDragPanelContents DragPanelContents;
    private bool TouchDown;
    private float TouchTime;
    private bool isDrags = false;
    private Transform MyTransform;
    void Start()
    {
        MyTransform = this.gameObject.transform;
        SendNum();
    }

    public void SendNum()
    {
        if (_NpcShopController.SellPanelSc.uiMsg.EquipPanelObj != null)
        {
            _NpcShopController.SellPanelSc.uiMsg.EquipPanelObj.SellSetObj(It.mPosition, Num);
        }
    }
   
    void Update()
    {
        if (TouchDown)
        { 
            TouchTime += Time.deltaTime;
            if (TouchTime > 1 && !isDrags)
            {
                // Moving to z -250 and reparenting to the sell panel lifts it out of the list.
                // Toggling it off and on re-runs its components' OnDisable and OnEnable, then
                // control passes from list scrolling to object dragging.
                MyTransform.localPosition = new Vector3(MyTransform.localPosition.x, MyTransform.localPosition.y, -250);
                MyTransform.parent = _NpcShopController.SellPanelSc.transform;
                gameObject.SetActive(false);
                gameObject.SetActive(true);
                TouchDown = false;
                TouchTime = 0;
                DragObject.Karl_iSDiy = false;
                DragPanelContents.OnPress(false);
                DragPanelContents.enabled = false;
                DragObject.OnPress(true);
            }
        }
    }

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            TouchTime = 0;
            TouchDown = true;
            _NpcShopController.OtherClick();
        }
        else
        {
            TouchDown = false;
            isDrags = false;
            DragPanelContents.enabled = true;
            DragObject.Karl_iSDiy = true;
            DragPanelContents.OnPress(false);
            // Both lists lose the same index, so they must stay parallel; only the first entry
            // with this mPosition is removed.
            for (int i = 0; i < _NpcShopController.SellPanelSc.SellItemItArr.Count; i++)
            {
                if (_NpcShopController.SellPanelSc.SellItemItArr[i].It.mPosition == It.mPosition)
                {
                    _NpcShopController.SellPanelSc.SellItemItArr.RemoveAt(i);
                    _NpcShopController.SellPanelSc.SellItemArr.RemoveAt(i);
                    break;
                }
            }
            // Dropped outside the sell area, the item goes back through SellRepItem; dropped
            // inside, it is re-created with the same Num.
            if (!_NpcShopController.SellPanelCheckPos(transform.localPosition.x, transform.localPosition.y, It, null, false))
            {
                if (_NpcShopController.SellPanelSc.uiMsg.EquipPanelObj != null)
                {
                    _NpcShopController.SellPanelSc.uiMsg.EquipPanelObj.SellRepItem(It.mPosition);
                }
            }
            else
            {
                _NpcShopController.SellPanelSc.CreateItem(It, Num);
            }
            Destroy(gameObject);
        }
    }

    void OnDrag(Vector2 delta)
    {
        // Movement of 2 or more on either axis counts as a drag, which blocks the one-second
        // pickup.
        if (delta.x >= 2 || delta.x <= -2 || delta.y >= 2 || delta.y <= -2)
            isDrags = true;
    }
}
