/*
 * Point hit test that also returns x and y distances through out parameters.
 */
namespace CaldeLia.CanViz.Server.Modules.Input.Shapes {
    public interface IHitShape {
        bool Hit(float x, float y, out float xdistance, out float ydistance);
    }
}
