/*
 * Component whose Start and Update hooks are empty, doing nothing per frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWatermark : MonoBehaviour
{
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
