// Stand-in for the XR pointing device that presses 3D buttons; nothing of it is read here.
namespace Bowser.Interaction
{
    public class RGXR_Device
    {
    }
}
