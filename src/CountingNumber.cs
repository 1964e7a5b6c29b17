/*
 * Shows an integer on the Text component of the same object. Each AddValue is animated as a
 * straight count from the previous target to the new one over f_timeInterval seconds. Counter
 * ticks every 0.03 s through InvokeRepeating, and values are formatted through Global.BigNumber.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CountingNumber : MonoBehaviour 
{
	public float f_timeInterval = 0.5f;
	private float f_timer = 0f;
	private Text o_label;


	private int i_value = 0;
	private int i_prevValue = 0;

	private void OnEnable()
	{
		if( o_label == null ) o_label = GetComponent<Text>();
	}

	private void ResetValue()
	{
		SetValue( 0 );
	}

	private void SetValue( float af_value )
	{
		SetValue( Mathf.RoundToInt( af_value ) );
	}

	private void SetValue( int ai_value )
	{
		i_value = ai_value;

		if( o_label != null )
			o_label.text = Global.BigNumber( i_value );

		else
			StartCoroutine( "SetDelay" );
	}

	private IEnumerator SetDelay()
	{
		while( o_label == null ) yield return new WaitForSeconds( 0.1f );
		o_label.text = Global.BigNumber( i_value );
	}

	public void AddValue( float af_value )
	{
		AddValue( Mathf.RoundToInt( af_value ) );
	}

	public void AddValue( int ai_value )
	{
		// The count restarts from the last target, not from the figure currently shown, so a
		// second add mid-count makes the label jump first.
		i_prevValue = i_value;
		i_value += ai_value;

		f_timer = 0f;

		CancelInvoke("Counter");
		InvokeRepeating( "Counter", 0.03f, 0.03f );
	}

	private void Counter()
	{
		f_timer += 0.03f;

		// Example with interval 0.5, previous 100 and target 200: after three ticks f_timer is
		// 0.09, so the step is 0.09 × 2 × 100 = 18 and the label shows 118.
		int i_step = System.Convert.ToInt32( f_timer * ( 1f / f_timeInterval ) * System.Convert.ToSingle( i_value - i_prevValue ) );

		o_label.text = Global.BigNumber( i_prevValue + i_step );

		// Writing the target here makes the last frame show it exactly, whatever the rounding of
		// the step.
		if( f_timer >= f_timeInterval )
		{
			o_label.text = Global.BigNumber( i_value );
			CancelInvoke("Counter");
		}
	}

	private void OnDisable()
	{
		CancelInvoke("Counter");
	}
}
