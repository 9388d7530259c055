/*
 * Moves the camera smoothly toward a point ahead of the player, keeping it inside bounds set by
 * two corner transforms. Awake turns the corners into limits on the camera centre. Each Update
 * applies any one-shot offset and shake, and then eases toward the target unless it is already
 * close. Other code writes the static ShakeTime and pos fields to trigger these effects.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour
{
	public Transform BottomLeft, TopRight;
	public Transform Player;
	public float Smoothness = 1;
	public float CamSnap = 3;

	public float MinDisturbanceSquarMagnitude;
	Vector2 BottomLeftV, TopRightV;
	Camera Cam;

	public static float ShakeTime;
	public static Vector2 pos;

	void Awake ()
	{
		Cam = GetComponent<Camera> ();
		// Half the visible height at the corners' depth: distance times tan(half FOV). For
		// example, distance 10 with a 60° FOV gives about 5.77.
		float buff = (BottomLeft.position.z - transform.position.z) * Mathf.Tan (Cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
		// The limits are pulled inward by the half-width (aspect times buff) and the half-height,
		// so the view's edges stay inside the corners.
		BottomLeftV = (Vector2)BottomLeft.position + new Vector2 (Cam.aspect * buff, buff);
		TopRightV = (Vector2)TopRight.position - new Vector2 (Cam.aspect * buff, buff);
	}

	void Start ()
	{
		if (Player == null)
			Player = CharacterMovement.Data.PlayerPos;
	}

	Vector3 CamPos, PlayerPos;

	void Update ()
	{
		
		ShakeTime -= Time.deltaTime;
		if (pos != Vector2.zero) {
			transform.position += (Vector3)pos;
			pos = Vector2.zero;
		}
		if (ShakeTime > 0)
			transform.Translate (new Vector2 (Random.Range (-0.1f, 0.1f), Random.Range (-0.1f, 0.1f)));
		if (Player == null)
			return;
		CamPos = transform.position;
		PlayerPos = Player.position;
		// The target is shifted along x by the player's x scale times CamSnap, so a scale of -1
		// puts it CamSnap units to the left.
		PlayerPos = Player.position + new Vector3 (Player.localScale.x, 0, 0) * CamSnap;
		PlayerPos.z = CamPos.z;
		// This is a dead zone: small gaps leave the camera still, but the offset and shake above
		// are still applied.
		if ((PlayerPos - CamPos).sqrMagnitude < MinDisturbanceSquarMagnitude)
			return;
		// Each frame closes a Smoothness*deltaTime share of the gap, about 1.7% at 60 fps with
		// Smoothness 1.
		CamPos = Vector3.Lerp (CamPos, PlayerPos, Smoothness * Time.deltaTime);
		transform.position = new Vector3 (Mathf.Clamp (CamPos.x, BottomLeftV.x, TopRightV.x), Mathf.Clamp (CamPos.y, BottomLeftV.y, TopRightV.y), CamPos.z);
	}
}
