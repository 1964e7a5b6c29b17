/*
 * Drops a UI piece downward while it spins, starting after a random delay of 1–8 s. Once it passes
 * -2400 it restarts from y 0 with new random speeds.
 */
using UnityEngine;

public class FallingParts : MonoBehaviour 
{
	private RectTransform tr_this;

	private void OnEnable()
	{
		if( tr_this == null )
		{
			tr_this = GetComponent<RectTransform>();
			// x and z are captured only once, so every restart keeps the original horizontal
			// position.
			v_pos = tr_this.localPosition;
		}

		StartAnim();
	}

	private void StartAnim()
	{
		f_rotateSpeed = Random.Range( 1f, 5f );
		v_pos.y = 0f;
		tr_this.localPosition = v_pos;

		f_speed = Random.Range( 150f, 300f );

		Invoke( "Move", Random.Range( 1f, 8f ) );
	}

	private void Move()
	{
		b_move = true;
	}

	private float f_timer;

	private float f_speed;
	private float f_rotateSpeed;

	private Vector3 v_pos;

	private bool b_move = false;

	private void Update()
	{
		if( b_move )
		{
			v_pos.y -= Time.deltaTime * f_speed;
			tr_this.localPosition = v_pos;
			tr_this.Rotate( new Vector3( 0, 0, f_rotateSpeed ) );

			if( v_pos.y < -2400f )
			{
				b_move = false;
				StartAnim();
			}
		}
	}
}
