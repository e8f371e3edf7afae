/*
 * Eases the camera background and fog toward a gradient color picked by the monster's floor, and
 * stops once the monster is dead.
 */
using UnityEngine;

public class Sky : MonoBehaviour {
    public Camera gameCamera;
    public int maxFloor;
    public Gradient gradient;

    float current;

	void LateUpdate () {
	    if(!Monster.instance)
        {
            return;
        }

        if(!Monster.instance.m_Dead)
        {
            // For example, floor 25 with maxFloor 100 samples the gradient at 0.25, and higher
            // floors clamp to 1.
            current = Mathf.Clamp01(Monster.instance.currentFloor / (float)maxFloor);

            var color = Color.Lerp(gameCamera.backgroundColor, gradient.Evaluate(current), 0.1f * Time.smoothDeltaTime);

            gameCamera.backgroundColor = color;
            RenderSettings.fogColor = color;
        }
	}
}
