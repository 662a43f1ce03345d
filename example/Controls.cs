// The keyboard and mouse: what a command of example/Program.cs does with the stand-in's input, also used by the tests.
using UnityEngine;

public static class Controls
{
    public static void Move(float vertical, float horizontal, int frames)
    {
        Host.SetAxis("Vertical", vertical);
        Host.SetAxis("Horizontal", horizontal);
        Host.Frames(frames);
        Host.SetAxis("Vertical", 0);
        Host.SetAxis("Horizontal", 0);
    }

    public static void Fire(int frames)
    {
        Host.Hold(0);
        Host.Frames(frames);
        Host.Release(0);
    }

    public static void Turn(float x, float y)
    {
        Host.SetAxis("Mouse X", x);
        Host.SetAxis("Mouse Y", y);
        Host.Frames(1);
        Host.SetAxis("Mouse X", 0);
        Host.SetAxis("Mouse Y", 0);
    }

    public static void Key(KeyCode key)
    {
        Host.Press(key);
        Host.Frames(1);
    }
}
