// Stand-in for Unity's event system (UnityEngine.EventSystems): one EventSystem always exists; nothing
// is selected unless a caller selects it, and its input module is the standalone (mouse) one.
namespace UnityEngine.EventSystems
{
	public sealed class StandaloneInputModule
	{
		internal StandaloneInputModule() { }
	}

	public sealed class EventSystem
	{
		EventSystem() { }

		public static EventSystem current { get; } = new EventSystem();

		public GameObject currentSelectedGameObject { get; private set; }

		public StandaloneInputModule currentInputModule { get; } = new StandaloneInputModule();

		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
	}
}
