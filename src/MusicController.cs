using UnityEngine;
using System.Collections;

/// <summary>
/// Loops one track across two AudioSources, crossfading to the other source just before the playing
/// one ends.
/// </summary>
public class MusicController : MonoBehaviour 
{

	private void Update()
    {
        if (Input.GetKeyDown(KeyCode.H))
        {
			Audio1.Play();
			Audio2.Play();
        }

		
	}

	public AudioSource Audio1;
	public AudioSource Audio2;
	public AudioLowPassFilter bypass1;
	public AudioLowPassFilter bypass2;

	public AudioClip track;

	public float maxVolume;
	float delta=0.3f;
	float cutDelta=0.0001f;

	float updateDelay=0.1f;

	float lerpTime=0.01f;

	// Use this for initialization
	void Start () 
	{
		// lerpTime is a fraction of maxVolume; e.g. maxVolume 0.5 gives 0.05 per step.
		lerpTime=maxVolume/10;
		Audio1.clip=track;
		Audio2.clip=track;
		Audio1.volume=0;
		Audio2.volume=0;
		StartCoroutine(UpdateIE(0.1f));
	}
	
	void _Update () 
	{
		// Swaps sources 0.3 s before the clip end so the second copy is already fading in as the
		// first runs out; a copy already playing for less than delta was started by this swap.
		if(Audio1.time>track.length-delta&&!(Audio2.isPlaying&&Audio2.time<delta))
	{
			ChangeSourceTo2();
		}
		if(Audio2.time>track.length-delta&&!(Audio1.isPlaying&&Audio1.time<delta))
		{
			ChangeSourceTo1();
		}
	}

    private IEnumerator UpdateIE(float delay)
    {
		yield return new WaitForSeconds(delay);
		_Update();
		// Restarts itself every 0.1 s as a slower replacement for Update; StopAllCoroutines ends
		// it, so StartMusic restarts it (a fade-out runs without it, so no swap raises a volume).
		StartCoroutine(UpdateIE(0.1f));
    }


	private void ChangeSourceTo1()
	{
		Audio1.Play();
		StartCoroutine(ChangeSourceTo1IE());
	}

	private void ChangeSourceTo2()
	{
		Audio2.Play();

		StartCoroutine(ChangeSourceTo2IE());
	}

	IEnumerator ChangeSourceTo2IE()
	{
		yield return new WaitForSeconds(updateDelay);
		Audio1.volume=Mathf.Lerp(Audio1.volume,0,lerpTime);
		Audio2.volume=Mathf.Lerp(Audio2.volume,maxVolume,lerpTime);
		// Each 0.1 s step moves volume a fraction of the way toward the target, so it nears it
		// only asymptotically; cutDelta ends the loop once within 0.0001.
		if(Audio2.volume+cutDelta<=maxVolume)
		StartCoroutine(ChangeSourceTo2IE());
	}

	IEnumerator ChangeSourceTo1IE()
	{
		yield return new WaitForSeconds(updateDelay);
		Audio2.volume=Mathf.Lerp(Audio2.volume,0,lerpTime);
		Audio1.volume=Mathf.Lerp(Audio1.volume,maxVolume,lerpTime);
		if(Audio1.volume+cutDelta<=maxVolume)
		StartCoroutine(ChangeSourceTo1IE());
	}

	IEnumerator StopMusicIE()
	{
		yield return new WaitForSeconds(updateDelay);
		Audio2.volume=Mathf.Lerp(Audio2.volume,0,lerpTime);
		Audio1.volume=Mathf.Lerp(Audio1.volume,0,lerpTime);
		// Both sources are stopped only once each volume is below cutDelta.
		if(Audio1.volume-cutDelta>=0||Audio2.volume-cutDelta>=0)
		StartCoroutine(StopMusicIE());
		else
		{
			Audio1.Stop();
			Audio2.Stop();
		}
	}

	public void StartMusic()
	{
		// Clears any running crossfade or fade-out so two fades never fight over the same volumes.
		StopAllCoroutines();
		StartCoroutine(UpdateIE(0.1f));
		Audio1.volume=0;
		Audio1.Play();
		ChangeSourceTo1();
	}
	public void StopMusic()
	{
		StopAllCoroutines();
		StartCoroutine(StopMusicIE());
	}
	public void BypassMusic(bool muffle)
	{

		if(muffle)
		{
			// 700 Hz muffles the music on game over; 22000 Hz lets practically the whole audible
			// range through.
			bypass1.cutoffFrequency=700;
			bypass2.cutoffFrequency=700;
		}
		else{


			bypass1.cutoffFrequency=22000;
			bypass2.cutoffFrequency=22000;
		}
	}
}
