// Stand-in for UnityEngine.Plane (engine API, not the engine): real maths, no rendering.
namespace UnityEngine
{
}
