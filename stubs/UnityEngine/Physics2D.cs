// Stand-in for Unity's 2D colliders (UnityEngine.Collider2D, CircleCollider2D): they keep their values; there is no
// physics simulation, so OnTriggerEnter2D and the like are called by whoever stands in for the physics (tests).
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
    }
}
