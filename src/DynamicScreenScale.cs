/*
 * Sets a uniform local scale picked by Global.o_ratio from three inspector values. Outside the
 * editor it applies once and removes itself; in the editor it polls every 0.03 s and reapplies
 * whenever the ratio changes.
 */
using UnityEngine;

public class DynamicScreenScale : MonoBehaviour 
{
	private Transform t_myTransform;


	public float f_scale_3_4 = 1f;
	public float f_scale_2_3 = 1f;
	public float f_scale_9_16 = 1f;

	private GameScreenRatio en_ratio;

	private void OnEnable()
	{
		if( t_myTransform == null )
			t_myTransform = transform;

		Adjust();

		if( !Application.isEditor )
			Destroy( gameObject.GetComponent<DynamicScreenScale>() );

		else
			InvokeRepeating( "CheckScreenRatio", 0.03f, 0.03f );
	}

	private void CheckScreenRatio()
	{
		if( en_ratio != Global.o_ratio )
		{
			Adjust();
		}
	}

	private void Adjust()
	{
		// Ratios other than these three leave the scale as it was.
		switch( Global.o_ratio )
		{
			case GameScreenRatio.ratio_3_4:
				t_myTransform.localScale = Vector3.one * f_scale_3_4;
				break;

			case GameScreenRatio.ratio_2_3:
				t_myTransform.localScale = Vector3.one * f_scale_2_3;
				break;

			case GameScreenRatio.ratio_9_16:
				t_myTransform.localScale = Vector3.one * f_scale_9_16;
				break;
		}

		en_ratio = Global.o_ratio;
	}
}
