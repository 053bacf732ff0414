/*
 * Moves the camera from its current spot up to a point DIST_HERO_CAM below the hero while turning
 * it toward the hero, then follows the hero vertically. ScrollCamera records the start and target
 * through InitCamera and sets the flag that Update acts on each frame. Once both height and angle
 * are reached, StopScrollCamera snaps to the target, aims at the hero and calls back the
 * character. After that, UpdateCamera shifts the camera by the hero's move, scaled by
 * m_SpeedCamera.
 */
using UnityEngine;

public class CliffCamera : MonoBehaviour {
	
	private Vector3 m_CameraSpawnPoint;

	public float DIST_HERO_CAM = 5f;
	private float SPEED_SCROLL = 15f;

	public GameObject m_Hero;
	private CliffCharacter m_Character;
	private float m_SpeedCamera;

	private bool m_ScrollToHero;
	private Vector3 m_StartPosition;
	private Vector3 m_StartLookAt;

	private float m_Angle;

	private Transform m_Transform;

	void Start() {
		m_ScrollToHero = false;
		m_Angle = 0f;
		m_Character = (CliffCharacter)m_Hero.GetComponent(typeof(CliffCharacter));
		m_Transform = camera.transform;
	}

	public void ScrollCamera() {
		m_ScrollToHero = true;
		InitCamera();
	}

	public void StopScrollCamera() {
		m_ScrollToHero = false;
		m_Transform.position = m_CameraSpawnPoint;
		UpdateLookAt();
		m_Character.EndScrollCamera();
	}

	void Update () {
		if(m_ScrollToHero) {
			// Rises at 15 units per second until the target height is reached; the last step may
			// overshoot, which StopScrollCamera corrects by snapping to the target.
			if(m_Transform.position.y < m_CameraSpawnPoint.y) {
				Vector3 pos = m_Transform.position;
				pos.y += SPEED_SCROLL*Time.deltaTime;
				m_Transform.position = pos;
			}
			if(m_Angle > 1) {
				float current = 0f;
				float vel = 0f;
				// current and vel restart at zero each frame, so SmoothDamp returns one step
				// toward the remaining angle, which is then subtracted from m_Angle; turning stops
				// within 1 degree.
				current = Mathf.SmoothDamp(current, m_Angle, ref vel, Time.deltaTime * 7f);
				m_Transform.Rotate(m_Transform.right, -current, Space.Self);
				m_Angle -= current;
			}

			if(m_Transform.position.y >= m_CameraSpawnPoint.y && m_Angle <= 1f) {
				StopScrollCamera();
			}
		}
	}

	private void InitCamera()
	{
		m_StartPosition = m_Transform.position;
		m_StartLookAt = m_StartPosition;
		m_StartLookAt.z += 10f;
		m_Transform.LookAt(m_StartLookAt);

		Vector3 camPosY = m_Transform.position;
		camPosY.y = (m_Hero.transform.position.y - DIST_HERO_CAM);
		m_CameraSpawnPoint = camPosY;

		float distHeroY = m_Hero.transform.position.y;
		float distY = distHeroY - 18;
		// Ratio of the hero's height above 18 to its full height; a hero at y 90 gives 72 / 90 =
		// 0.8, so the camera moves 0.8 units per unit of hero motion.
		m_SpeedCamera = distY / distHeroY;
		Quaternion quatFinal = m_Transform.rotation;
		Vector3 toHero = m_Hero.gameObject.transform.position - m_CameraSpawnPoint;
		// The turn still needed, in degrees, from the straight-ahead start view to the line from
		// the target point to the hero.
		quatFinal.SetFromToRotation(m_Transform.forward, toHero);
		m_Angle = Quaternion.Angle(m_Transform.rotation, quatFinal);
	}

	private void Reset() {
		m_Transform.position = m_StartPosition;
		m_Transform.LookAt(m_StartLookAt);
	}

	public void UpdateCamera(float moveY) {
		Vector3 pos = m_Transform.position;
		moveY *= m_SpeedCamera;
		pos.y += moveY;
		m_Transform.position = pos;
		UpdateLookAt();
	}

	private void UpdateLookAt() {
		Vector3 look = m_Hero.transform.position;
		// Using the camera's own x keeps the view from turning sideways, so only the pitch follows
		// the hero.
		look.x = m_Transform.position.x;
		m_Transform.LookAt(look);
	}
}
