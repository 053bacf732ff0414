// Stand-in for the engine's yield instructions (engine API, not the engine): what a coroutine waits for.
namespace UnityEngine
{
	public partial class YieldInstruction
	{
	}

	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
	}

	public sealed partial class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed partial class Coroutine : YieldInstruction
	{
		internal bool m_Done;
	}

	public partial class AsyncOperation : YieldInstruction
	{
		internal bool m_Async;
		internal bool m_Started;

		public bool isDone { get; internal set; }
	}
}
