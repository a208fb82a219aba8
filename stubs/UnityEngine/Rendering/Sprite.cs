// Part of the plain stand-in for the Unity engine (rendering state): sprites and gradients held as data; own code written from the callers.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Gradient
    {
    }
}
