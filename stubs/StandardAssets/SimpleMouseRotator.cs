// Stand-in for Unity Standard Assets' SimpleMouseRotator: while enabled, turns its object by the
// mouse, "Mouse X" around Y and "Mouse Y" around X.
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.Utility
{
    public class SimpleMouseRotator : MonoBehaviour
    {
        // Degrees turned per unit of mouse axis.
        private const float rotationSpeed = 2f;

        private void Update()
        {
            float mouseX = CrossPlatformInputManager.GetAxis("Mouse X");
            float mouseY = CrossPlatformInputManager.GetAxis("Mouse Y");
            if (mouseX != 0f || mouseY != 0f)
            {
                transform.Rotate(new Vector3(-mouseY * rotationSpeed, mouseX * rotationSpeed, 0f));
            }
        }
    }
}
