using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// One inventory item. It shows the count stored under its ProtectedPrefs key, which is the prefab's
/// name, and leaves its slot once that count is spent. Dragging it shows a shared icon under the
/// pointer; Slot.OnDrop decides where it lands.
/// </summary>
[RequireComponent(typeof(Image))]
public class DragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public int itemID;

    public static GameObject icon;
    public static DragHandler draggedItem;
    public static Slot sourceCell;

    public delegate void DragEvent(DragHandler item);
    public static event DragEvent OnItemDragStartEvent;
    public static event DragEvent OnItemDragEndEvent;

    private Inventory inventoryManager;

    void Start()
    {
        Debug.Log("xy debug DragHandler::Start method executed..., name=" + name + ", itemID=" + itemID);
        inventoryManager = (Inventory)GameObject.Find("GameController").GetComponent(typeof(Inventory));
        // A station's locked slot holds a stand-in of the item while it works, and that stand-in
        // does not represent the stack. Otherwise the first item of an id takes the id's entry.
        Slot slot = GetComponentInParent<Slot>();
        if ((slot == null || slot.enabled) && inventoryManager.dHandler[itemID] == null)
        {
            inventoryManager.dHandler[itemID] = this;
            UpdateInfo();
        }
    }

    string PrefsKey
    {
        get { return name.Replace("(Clone)", string.Empty); }
    }

    /// <summary>
    /// Shows the stored count. A count of zero or less means the item is spent: it leaves its slot,
    /// and the slot shows empty.
    /// </summary>
    public void UpdateInfo()
    {
        int count = ProtectedPrefs.GetInt(PrefsKey);
        transform.GetChild(0).GetComponent<Text>().text = count.ToString();
        if (count <= 0)
        {
            Slot slot = GetComponentInParent<Slot>();
            if (slot != null)
            {
                slot.SetBackgroundState(false);
            }
            Destroy(gameObject);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("xy debug DragHandler::OnBeginDrag method executed..., name=" + name);
        sourceCell = GetComponentInParent<Slot>();
        draggedItem = this;
        icon = new GameObject("Icon");
        icon.transform.SetParent(transform.root, false);
        icon.AddComponent<Image>().sprite = GetComponent<Image>().sprite;
        icon.transform.position = eventData.position;
        if (OnItemDragStartEvent != null)
        {
            OnItemDragStartEvent(this);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (icon != null)
        {
            icon.transform.position = eventData.position;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("xy debug DragHandler::OnEndDrag method executed..., name=" + name);
        if (icon != null)
        {
            Destroy(icon);
        }
        MakeVisible(true);
        if (OnItemDragEndEvent != null)
        {
            OnItemDragEndEvent(this);
        }
        draggedItem = null;
        icon = null;
        sourceCell = null;
    }

    public void MakeRaycast(bool condition)
    {
        GetComponent<Image>().raycastTarget = condition;
    }

    public void MakeVisible(bool condition)
    {
        GetComponent<Image>().enabled = condition;
    }
}
