// Stand-in for Unity's LayerMask and the project's layer table.
// Not Unity's code: written from how the game's scripts use it. The host names layers with LayerMask.SetLayer.
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] layers = new string[32];
        static LayerMask() { ResetLayers(); }

        public int value { get; set; }

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };

        public static int NameToLayer(string layerName) => System.Array.IndexOf(layers, layerName);

        // Stand-in only: name a layer (as the project's Tags and Layers settings do), and restore Unity's built-in table.
        public static void SetLayer(int layer, string name) => layers[layer] = name;
        public static void ResetLayers()
        {
            System.Array.Clear(layers, 0, 32);
            layers[0] = "Default"; layers[1] = "TransparentFX"; layers[2] = "Ignore Raycast"; layers[4] = "Water"; layers[5] = "UI";
        }
    }
}
