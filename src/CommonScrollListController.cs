/*
 * Runs a scrolling list whose slots are created from a prefab under the child "Content" and
 * tracked in slotList. Open clears the old slots and sets the title, AddHero appends slots with
 * consecutive indices, and Close clears the list again. A slot's click returns through
 * OnSlotClicked, which chooses the listener method by the slot's concrete type. Slots reach the
 * list through the static Current, so only the list that woke last receives clicks.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommonScrollListController : XMonoObject {

    public static CommonScrollListController    Current;

    //============================================================
    // Event Handler
    //============================================================
    public interface EventListener {
        void        CommonScrollListController_Event_HeroSlotSelected( CommonScrollListController controller, CommonScrollSlotHero slot );
        void        CommonScrollListController_Event_ArmySlotSelected( CommonScrollListController controller, CommonScrollSlotArmy slot );
        void        CommonScrollListController_Event_AllySlotSelected( CommonScrollListController controller, CommonScrollSlotAlly slot );
    }

    private EventListener           eventListener;
    /// <summary>
    /// Holds the slots in creation order. A slot's index equals its position here, because the
    /// index is taken from Count just before the slot is added and the list is only ever cleared as
    /// a whole.
    /// </summary>
    private List<CommonScrollSlot>  slotList;

    //============================================================
    // Prefab
    //============================================================
    public GameObject               slotHeroPrefab;

    //============================================================
    // MonoBehaviour Event Function
    //============================================================
    protected override void OnAwake() {
        base.OnAwake();

        Current = this;

        slotList = new List<CommonScrollSlot>();

        Active( false );
    }

    //============================================================
    // EventListener
    //============================================================
    public void RegisterEventHandler( EventListener eventListener ) {
        this.eventListener = eventListener;
    }

    //============================================================
    // Method
    //============================================================
    public void Open( string title ) {
        Active( true );

        RemoveAllSlots();

        // Transform.FindChild looks the name up among the object's children, so "Title" must sit
        // directly under the list.
        transform.FindChild( "Title" ).GetComponent<UnityEngine.UI.Text>().text = title;
    }

    public void Close() {
        RemoveAllSlots();

        Active( false );
    }

    public CommonScrollSlotHero AddHero( int heroIdentifier ) {
        CommonScrollSlotHero slot = CreateSlot( slotHeroPrefab ).GetComponent<CommonScrollSlotHero>();
        // The slot receives the current count as its index before it is added. For example, the
        // third hero added gets index 2.
        slot.SetData( slotList.Count, heroIdentifier );
        slot.SetSelected( false );

        slotList.Add( slot );
        return slot;
    }

    /// <summary>
    /// An empty list adds nothing, and a hero listed twice gets two separate slots.
    /// </summary>
    public void AddHero( List<HeroInfo> heroInfoList ) {
        foreach ( HeroInfo heroInfo in heroInfoList ) {
            AddHero( heroInfo.identifier );
        }
    }

    public void SetAllSlotSelected( bool selected ) {
        foreach ( CommonScrollSlot slot in slotList ) {
            slot.SetSelected( selected );
        }
    }

    public void OnSlotClicked( CommonScrollSlot slot ) {
        // Clicks are ignored while no listener is registered.
        if ( eventListener == null ) return;

        // The types are tested in this order. A slot that is none of the three subclasses, such as
        // a plain CommonScrollSlot, raises no event.
        if ( slot is CommonScrollSlotHero ) {
            eventListener.CommonScrollListController_Event_HeroSlotSelected( this, ( CommonScrollSlotHero ) slot );
        } else if ( slot is CommonScrollSlotArmy ) {
            eventListener.CommonScrollListController_Event_ArmySlotSelected( this, ( CommonScrollSlotArmy ) slot );
        } else if ( slot is CommonScrollSlotAlly ) {
            eventListener.CommonScrollListController_Event_AllySlotSelected( this, ( CommonScrollSlotAlly ) slot );
        }
    }

    //============================================================
    // Private Method
    //============================================================
    // slots are named "ScrollSlot" + index, under the child "Content"
    private GameObject CreateSlot( GameObject prefab ) {
        GameObject slotObject = Instantiate( prefab ) as GameObject;
        // The name is set before the slot is added, so its number matches the index the caller
        // then assigns, as in ScrollSlot0, ScrollSlot1.
        slotObject.name = "ScrollSlot" + slotList.Count.ToString();
        slotObject.transform.AttachTo( transform.FindChild( "Content" ) );
        slotObject.SetActive( true );
        return slotObject;
    }

    private void RemoveAllSlots() {
        // Each slot is hidden and then destroyed. Clearing afterwards drops the references, so the
        // next slot created starts again at index 0.
        foreach ( CommonScrollSlot slot in slotList ) {
            slot.gameObject.SetActive( false );
            slot.Destroy();
        }
        slotList.Clear();
    }

} // public class CommonScrollListController : XMonoObject { // end
