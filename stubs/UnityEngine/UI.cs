// A plain stand-in for the Unity engine, not the engine: an image keeps its colour, as there is no screen.
namespace UnityEngine.UI;

public class Image : UnityEngine.Component
{
    public UnityEngine.Color color;
}
