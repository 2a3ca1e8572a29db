/*
 * Cycles through the child objects: a random child appears at 0.3–0.7 scale, grows toward full
 * size, shrinks toward zero, then hides while another random child takes over.
 */
using UnityEngine;

public class ShineEffect : MonoBehaviour {
	
	Transform[] objs;
	int currentIndex = 0;
	
	float Speed;
	
	Vector3 scaleLerp = Vector3.one;
	
	
	void Start(){
		objs = new Transform[transform.childCount];
		
		for (int i=0;i < transform.childCount;i++){
			objs[i] = transform.GetChild(i);
		}
		

		NextTarget();
		
	}
	
	void Update()
	{
		var s = Vector3.Distance(objs[currentIndex].localScale,scaleLerp);
		
		// Stops within 0.5 of the target, so a child never reaches exact scale 1 or 0; near 1 it
		// turns to shrinking, and near 0 it moves on.
		if (s > .5f)
			objs[currentIndex].localScale = Vector3.Lerp(objs[currentIndex].localScale,scaleLerp,Time.deltaTime*Speed*.5f);
		else {
			
			if (scaleLerp == Vector3.zero){
				NextTarget();
			}else {
				scaleLerp = Vector3.zero;
				Speed = Random.Range(5f,10f);
			}
			
		}
			
		
		
	}
	
	public void NextTarget(){
		
		
		objs[currentIndex].gameObject.SetActive(false);
		
		int next = Random.Range(0,objs.Length);
		
		while (next == currentIndex && objs.Length > 1)
			next = Random.Range(0,objs.Length);
		
		currentIndex = next;
		scaleLerp = Vector3.one;
		Speed = Random.Range(2f,5f);
		
		objs[currentIndex].localScale = Vector3.one * Random.Range(.3f,.7f);
		
		objs[currentIndex].gameObject.SetActive(true);
	}
}
