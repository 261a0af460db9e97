using UnityEngine;

public class CommonScrollSlotAlly : CommonScrollSlot {

} // public class CommonScrollSlotAlly : CommonScrollSlot { // end
