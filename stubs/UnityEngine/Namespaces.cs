// Stand-in for the Unity engine's UnityEngine.UI and UnityEngine.Events namespaces: the game's
// files import them and use nothing from them.
namespace UnityEngine.UI
{
}

namespace UnityEngine.Events
{
}
