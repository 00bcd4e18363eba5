/*
 * With scaleByZ set, sets local Z scale each frame to the absolute height gap to the target times
 * the factor. A gap of 0.4 with factor 2 gives 0.8.
 */
using UnityEngine;

public class ScaleSuspension : MonoBehaviour
{
	public Transform target;
	public bool scaleByZ;
	public float defaultScaleFactorY;

	// Update is called once per frame
	void Update()
	{
		if(scaleByZ)
		{
			float difference = target.position.y - transform.position.y;
			
			if(difference<0)
			difference = -difference;
			
			
		transform.localScale = new Vector3(transform.localScale.x,transform.localScale.y,(   defaultScaleFactorY * difference) );
		
		}
	}
}
