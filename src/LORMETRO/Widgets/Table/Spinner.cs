/*
 * Spins the object about the view axis at speed degrees per second.
 */
using UnityEngine;

namespace LORMETRO.Widgets.Table
{
    public class Spinner : MonoBehaviour
    {
        public float speed = 80;
        private void Update()
        {
            transform.Rotate(Vector3.back, speed * Time.smoothDeltaTime);
        }
    }
}
