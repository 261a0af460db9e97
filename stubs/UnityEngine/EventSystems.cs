// Stand-in for Unity's event system (UnityEngine.EventSystems): one EventSystem always exists; nothing
// is ever selected, and its input module is the standalone (mouse) one.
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

		public GameObject currentSelectedGameObject { get; }

		public StandaloneInputModule currentInputModule { get; } = new StandaloneInputModule();
	}
}
