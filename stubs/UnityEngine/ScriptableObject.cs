// Stand-in for Unity's ScriptableObject: a data asset, an Object the host creates with new.
// Not Unity's code: written from how the game's scripts use it.
namespace UnityEngine
{
    public class ScriptableObject : Object { }
}
