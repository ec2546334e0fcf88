/*
 * Animates a short weapon swing or shield push. act stores a speed and flags motion, then Update
 * rotates a weapon or slides a shield each frame in the direction set by left. A coroutine ends
 * the motion after 0.2/speed seconds and leaves a weapon tilted 90 degrees. defalt restores the
 * configured rest pose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Weaponwave : MonoBehaviour
{
	private float speed;

	private bool action = false;

	public bool left = false;

	public bool shield = false;

	public Vector3 WeaponPosition;

	public Vector3 ShieldPosition;

	private void Awake()
	{
		action = false;
	}

	public void act(float inputspeed)
	{
		speed = inputspeed;
		action = true;

		StartCoroutine(timer());
	}

	public void defalt()
	{
		if(shield)
		{
			transform.localRotation = Quaternion.identity;
			transform.localPosition = ShieldPosition;
			action = false;
		}
		else
		{
			transform.localRotation = Quaternion.identity;
			transform.localPosition = WeaponPosition;
			action = false;
		}
	}

	void Update()
	{
		if(action)
		{
			if(shield)
			{				
				if(left)
				{
					transform.Translate(-5 * Time.deltaTime * speed, 0,0);
				}
				else
				{
					transform.Translate(5 * Time.deltaTime * speed, 0,0);
				}
			}
			else
			{
				if(left)
				{				
					transform.Rotate(0,0, 450 * Time.deltaTime * speed);
				}
				else
				{
					transform.Rotate(0,0, -450 * Time.deltaTime * speed);
				}
			}
		}
	}

	IEnumerator timer()
	{
		// Rotation covers 450*speed*(0.2/speed) = 90 degrees whatever the speed, so at speed 2 it
		// takes 0.1 s; the snap below settles frame-time leftovers.
		yield return new WaitForSeconds(0.2f / speed);
		action = false;
		if(!shield)
		{
			if(left)
			{				
				transform.localRotation = Quaternion.Euler (0, 0, 90);
			}
			else
			{
				transform.localRotation = Quaternion.Euler (0, 0, -90);
			}
		}
	}
}
