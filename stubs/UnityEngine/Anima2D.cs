// Stand-in for the Anima2D package's Bone2D: a bone component with its colour.
using UnityEngine;

namespace Anima2D
{
    public class Bone2D : MonoBehaviour
    {
        public Color color = Color.white;
    }
}
