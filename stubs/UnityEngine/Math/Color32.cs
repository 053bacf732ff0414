// Stand-in for UnityEngine.Color32 (engine API, not the engine): real maths, no rendering.
using System;

namespace UnityEngine
{
}
