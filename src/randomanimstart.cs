using UnityEngine;

public class randomanimstart : MonoBehaviour {

	// Use this for initialization
	void Start () {
  		// Starting the looping animation at a random offset keeps the snowflakes from moving in
  		// step.
  		float randomStart = Random.Range(0, animation["snowflake"].length);
		animation["snowflake"].time = randomStart;
		animation.Play();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
