using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The Image is where SetBackgroundState writes the empty/full color.
/// </summary>
[RequireComponent(typeof(Image))]
public class Slot : MonoBehaviour, IDropHandler {
    public Color empty, full; // Regular color and highlight color
    public CellType cellType;
    public enum CellType {
        Swap, // Item can be swapped with an item in the slot
        DropOnly, // Only one can be placed in this slot
        DragOnly, // This slot cannot have items being dropped on it
        UnlimitedSource // Unlimited items can be dragged from this slot (i.e. crafting result cell)
    }

    // Describes result of an item dragging operation to a particular cell
    // This struct is used to send the information to DragHandler about the result of the drop operation
    public struct DropDescriptor {
        public Slot sourceCell;
        public Slot destinationCell;
        public DragHandler item;
    }

    // Reference to current item (if any) that occupies the slot
    public GameObject item {
        get {
            if (transform.childCount > 0) {
                return transform.GetChild(0).gameObject;
            }
            return null;
        }
    }

    // Item unique identifier
    public int ID {
        get {
            if (transform.childCount > 0) {
                // Assumes the first child carries a DragHandler; a child without one throws here.
                return transform.GetChild(0).GetComponent<DragHandler>().itemID;
            }
            return -1;
        }
    }

    /// <summary>
    /// Subscribing in OnEnable and unsubscribing in OnDisable keeps a disabled slot, such as a
    /// stove or filter slot locked while it works, out of drag events.
    /// </summary>
    private void OnEnable () {
        DragHandler.OnItemDragStartEvent += OnAnyItemDragStart;
        DragHandler.OnItemDragEndEvent += OnAnyItemDragEnd;
    }
    private void OnDisable () {
        DragHandler.OnItemDragStartEvent -= OnAnyItemDragStart;
        DragHandler.OnItemDragEndEvent -= OnAnyItemDragEnd;
    }
    void Start () {
        Debug.Log ("elrorel debug Slot::Start method executed...");
        SetBackgroundState (GetComponentInChildren<DragHandler> () != null);
    }

    // Makes the item visible as drag is started
    void OnAnyItemDragStart (DragHandler item) {
        Debug.Log ("elrorel debug Slot::OnAnyItemDragStart method executed...");
        // Every slot turns off raycasts on its own item so the drop lands on the slot under the
        // pointer rather than on an item icon.
        DragHandler handler = GetComponentInChildren<DragHandler> ();
        if (handler != null) {
            handler.MakeRaycast (false);
            if (handler == item) {
                switch (cellType) {
                    case CellType.DropOnly:
                        // A DropOnly slot hides the shared drag icon instead of its own item, so
                        // its item stays shown during the drag.
                        DragHandler.icon.SetActive (false);
                        break;
                    case CellType.UnlimitedSource:
                        // Do not make it invisible if it is source, let Source object handle the logic internally
                        break;
                    default:
                        item.MakeVisible (false);
                        SetBackgroundState (false);
                        break;
                }
            }
        }
    }

    void OnAnyItemDragEnd (DragHandler item) {
        DragHandler handler = GetComponentInChildren<DragHandler> ();
        if (handler != null) {
            // Make sure that the background is visible
            if (handler == item) {
                SetBackgroundState (true);
            }
            handler.MakeRaycast (true);
            Slot sourceCell = DragHandler.sourceCell;

            // Each named slot sends its item back to the drag's source cell unless it holds an
            // item it accepts. SwapItems still vetoes any pair not listed there, so only the
            // allowed exchanges go through.
            if (ID != 25 && transform.name == "WaterSlot") {
                SwapItems (sourceCell, this);
            } else if(transform.name == "cookSlot") {
                // cookSlot accepts IDs 8, 27, 30 and 72, the same four that SwapItems lets swap
                // against 28, 29, 31 and 73.
                if(ID!=8 && ID!=27 && ID!=30 && ID!=72) {
                    SwapItems (sourceCell, this);
                }
            } else if (ID != 6 && transform.name == "millSlot") {
                SwapItems (sourceCell, this);
            } else if (ID != 53 && transform.name == "StoveSlot") {
                SwapItems (sourceCell, this);
            } else if (ID != 4 && transform.name == "LogSlot") {
                SwapItems (sourceCell, this);
            }
        } else {
            // No item is left after the drag, so the slot shows its empty color.
            SetBackgroundState (false);
        }
    }

    public void OnDrop (PointerEventData data) {
        // An inactive icon means the drag was cancelled or taken by a DropOnly source, and then
        // the drop is ignored.
        if (DragHandler.icon != null && DragHandler.icon.activeSelf) {
            DragHandler item = DragHandler.draggedItem;
            Slot sourceCell = DragHandler.sourceCell;
            DropDescriptor desc = new DropDescriptor ();
            // Dropping on the slot the drag started from does nothing, but the destroy check below
            // still runs.
            if (item != null && sourceCell != this) {
                switch (sourceCell.cellType) {
                    case CellType.UnlimitedSource:
                        {
                            string name = item.name;
                            // Make an instance rather then dragging out the source item
                            item = GameObject.Instantiate (item);
                            item.name = name;
                            break;
                        }
                }
                switch (cellType) {
                    case CellType.Swap:
                        {
                            // Check if there is an item in this slot, if so swap
                            DragHandler otherItem = GetComponentInChildren<DragHandler> ();
                            switch (sourceCell.cellType) {
                                // If it is an item from a swappable slot, bring it and swap the items
                                case CellType.Swap:
                                    // The other item is read before the swap so that both moves
                                    // can be reported. Each move gets its own descriptor copy
                                    // because the struct is passed by value to each coroutine.
                                    // A swap that SwapItems vetoed moves nothing and reports nothing.
                                    SwapItems (sourceCell, this);
                                    if (GetItem () != item) {
                                        break;
                                    }
                                    desc.item = item;
                                    desc.sourceCell = sourceCell;
                                    desc.destinationCell = this;
                                    StartCoroutine (NotifyOnDragEnd (desc));
                                    if (otherItem != null) {
                                        desc.item = otherItem;
                                        desc.sourceCell = this;
                                        desc.destinationCell = sourceCell;
                                        StartCoroutine (NotifyOnDragEnd (desc));
                                    }
                                    break;
                                    // Any other source only places the item in this slot
                                default:
                                    // PlaceItem clears this slot first, so an item coming from a
                                    // non-swap source replaces and destroys whatever was here.
                                    PlaceItem (item.gameObject);
                                    desc.item = item;
                                    desc.sourceCell = sourceCell;
                                    desc.destinationCell = this;
                                    StartCoroutine (NotifyOnDragEnd (desc));
                                    break;
                            }
                            break;
                        }
                    case CellType.DropOnly:
                        {
                            // Only place the item
                            PlaceItem (item.gameObject);
                            desc.item = item;
                            desc.sourceCell = sourceCell;
                            desc.destinationCell = this;
                            StartCoroutine (NotifyOnDragEnd (desc));
                            break;
                        }
                }
            }
            // Drag is complete, destroy the item if it has not been placed in any slot
            if (item.GetComponentInParent<Slot> () == null) {
                Destroy (item.gameObject);
            }
        }
    }

    // Activates and deactivates empty/full background
    public void SetBackgroundState (bool condition) {
        // A true condition gives the full color and a false one gives the empty color.
        GetComponent<Image> ().color = !condition ? empty : full;
    }

    // Removes all the items in the cell
    public void RemoveItem () {
        DragHandler[] items = GetComponentsInChildren<DragHandler> ();
        foreach (DragHandler item in items) {
            Destroy (item.gameObject);
        }
        SetBackgroundState (false);
    }

    // Places an object or removes it and sets icon to null
    public void PlaceItem (GameObject itemObj) {
        // Destroy is deferred to the end of the frame, so the old items are still children when
        // the new one is parented below.
        RemoveItem ();
        if (itemObj != null) {
            itemObj.transform.SetParent (transform, false);
            itemObj.transform.localPosition = Vector3.zero;
            DragHandler dragHandler = itemObj.GetComponent<DragHandler> ();
            if (dragHandler != null) {
                dragHandler.MakeRaycast (true);
            }
            SetBackgroundState (true);
        }
    }

    // Get the current slot item
    public DragHandler GetItem () {
        return GetComponentInChildren<DragHandler> ();
    }

    // Swaps the items between the provided cells
    public void SwapItems (Slot firstCell, Slot secondCell) {
        if (firstCell != null && secondCell != null) {
            DragHandler firstItem = firstCell.GetItem ();
            DragHandler secondItem = secondCell.GetItem ();
            if (firstItem != null && secondItem != null) {
                // Only the first matching slot name is tested, so a swap between two named slots
                // is judged by the rule of the first one.
                if (firstCell.transform.name == "WaterSlot" || secondCell.transform.name == "WaterSlot") {
                    if (firstItem.itemID == 25 && secondItem.itemID == 26) {
                        Debug.Log ("Swap");
                    } else if (firstItem.itemID == 26 && secondItem.itemID == 25) {
                        Debug.Log ("Swap");
                    } else {
                        return;
                    }
                } else if (firstCell.transform.name == "cookSlot" || secondCell.transform.name == "cookSlot") {
                    if ((firstItem.itemID == 8 || firstItem.itemID == 27 || firstItem.itemID == 30 || firstItem.itemID == 72) && (secondItem.itemID == 28 || secondItem.itemID == 29 || secondItem.itemID == 31 || secondItem.itemID == 73)) {
                        Debug.Log ("Swap");
                    } else if ((firstItem.itemID == 28 || firstItem.itemID == 29 || firstItem.itemID == 31 || firstItem.itemID == 73) && (secondItem.itemID == 8 || secondItem.itemID == 27 || secondItem.itemID == 30 || secondItem.itemID == 72)) {
                        Debug.Log ("Swap");
                    } else {
                        return;
                    }
                } else if (firstCell.transform.name == "millSlot" || secondCell.transform.name == "millSlot") {
                    if (firstItem.itemID == 6 && secondItem.itemID == 53) {
                        Debug.Log ("Swap");
                    } else if (firstItem.itemID == 53 && secondItem.itemID == 6) {
                        Debug.Log ("Swap");
                    } else {
                        return;
                    }
                } else if (firstCell.transform.name == "StoveSlot" || secondCell.transform.name == "StoveSlot") {
                    if (firstItem.itemID == 55 && secondItem.itemID == 53) {
                        Debug.Log ("Swap");
                    } else if (firstItem.itemID == 53 && secondItem.itemID == 55) {
                        Debug.Log ("Swap");
                    } else {
                        return;
                    }
                } else if (firstCell.transform.name == "LogSlot" || secondCell.transform.name == "LogSlot") {
                    if (firstItem.itemID == 3 && secondItem.itemID == 4) {
                        Debug.Log ("Swap");
                    } else if (firstItem.itemID == 4 && secondItem.itemID == 3) {
                        Debug.Log ("Swap");
                    } else {
                        return;
                    }
                }
            }
            if (firstItem != null) {
                firstItem.transform.SetParent (secondCell.transform, false);
                firstItem.transform.localPosition = Vector3.zero;
                secondCell.SetBackgroundState (true);
            }
            if (secondItem != null) {
                secondItem.transform.SetParent (firstCell.transform, false);
                secondItem.transform.localPosition = Vector3.zero;
                firstCell.SetBackgroundState (true);
            }
        }
    }

    // Notifies any listening script about the result of the drop action
    IEnumerator NotifyOnDragEnd (DropDescriptor desc) {
        // Waiting until the end of the frame lets the drag finish and clear draggedItem.
        // Notification is skipped if a new drag has already started.
        yield return new WaitForEndOfFrame ();
        if (DragHandler.draggedItem == null) {
            // DontRequireReceiver lets the drop succeed even when no parent handles OnItemPlace.
            gameObject.SendMessageUpwards ("OnItemPlace", desc, SendMessageOptions.DontRequireReceiver);
        }
    }
}
