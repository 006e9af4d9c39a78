/*
 * Drives one ball piece. It picks red or green materials for bonus or normal levels and swaps its
 * mesh to match its value. It dims itself when position flags it watches in GameLogic are set. It
 * also runs coroutine animations for dropping with a bounce, sliding to a point, and flying up
 * before destroying itself.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;
[System.Serializable]
public class ball : MonoBehaviour
{
    public int num = 0;
    public int val = 0;
    public Collider myCollider;

    public Transform myT;
    public MeshFilter myMesh;
    public GameObject mySelector;
    public Material myOnMaterialGreen;
    public Material myOffMaterialGreen;

    public Material myOnMaterialRed;
    public Material myOffMaterialRed;
    private Material myOnMaterial;
    private Material myOffMaterial;
    public Renderer myRenderer;
    public Mesh[] meshes;
    public GameLogic GLogic;
    public bool amGem = false;
    public void  Awake (){
		myT = transform;
		myCollider = this.collider;
		// The selector starts hidden. shootOff hides it again before the ball leaves.
		mySelector.active = false;
		// The material pair is fixed here from GameManager.bonusLevel. Later changes to that flag
		// do not affect this ball.
		if(GameManager.bonusLevel){
			myOnMaterial = myOnMaterialRed;
			myOffMaterial = myOffMaterialRed;
			}
		else{
			myOnMaterial = myOnMaterialGreen;
			myOffMaterial = myOffMaterialGreen;
			}
		
		myRenderer.material = myOnMaterial;
	}
		public void  swapMe ( int v  ){
		val = v;
		// Values start at 1, so val 1 shows meshes[0] and val 3 shows meshes[2].
		myMesh.mesh = meshes[RuntimeServices.NormalizeArrayIndex(meshes, val - 1)]; 
		num = 50;
	}

		public void  checkPos (){
		// Gems keep their current material.
		if(amGem == true) return;
		// The object's name must be an integer, or int.Parse throws. A ball dims when any of its
		// watched positions is true, and neighbours share some entries: position 10 dims both ball
		// 3 and ball 4. Name 12 has no case and leaves the material as it was.
		switch(int.Parse(name)){
			case 0:
				if(GLogic.positions[3] || GLogic.positions[4])myRenderer.material = myOffMaterial;
				else myRenderer.material = myOnMaterial;
				break;
			case 1:	
				if(GLogic.positions[5] || GLogic.positions[6])myRenderer.material = myOffMaterial;
				else myRenderer.material = myOnMaterial;
				break;
			case 2:	
				if(GLogic.positions[7] || GLogic.positions[8])myRenderer.material = myOffMaterial;
				else myRenderer.material = myOnMaterial;
				break;
			case 3:	
				if(GLogic.positions[9] || GLogic.positions[10])myRenderer.material = myOffMaterial;
				else myRenderer.material = myOnMaterial;
				break;
			case 4:	
				if(GLogic.positions[10]|| GLogic.positions[11])myRenderer.material = myOffMaterial;
				else myRenderer.material = myOnMaterial;
				break;
			case 5:	
				if(GLogic.positions[11]|| GLogic.positions[12])myRenderer.material = myOffMaterial;
				else myRenderer.material = myOnMaterial;
				break;
			case 6:	
				if(GLogic.positions[12]|| GLogic.positions[13])myRenderer.material = myOffMaterial;
				else myRenderer.material = myOnMaterial;
				break;
			case 7:	
				if(GLogic.positions[13]|| GLogic.positions[14])myRenderer.material = myOffMaterial;
				else myRenderer.material = myOnMaterial;
				break;
			case 8:	
				if(GLogic.positions[14]|| GLogic.positions[15])myRenderer.material = myOffMaterial;
				else myRenderer.material = myOnMaterial;
				break;
			case 9:	
				if(GLogic.positions[16])myRenderer.material = myOffMaterial;
				else myRenderer.material = myOnMaterial;
				break;
			case 10:	
				if(GLogic.positions[16] || GLogic.positions[17])myRenderer.material = myOffMaterial;
				else myRenderer.material = myOnMaterial;
				break;
			case 11:	
				if(GLogic.positions[17])myRenderer.material = myOffMaterial;
				else myRenderer.material = myOnMaterial;
				break;
			case 13:	
				if(GLogic.positions[18])myRenderer.material = myOffMaterial;
				else myRenderer.material = myOnMaterial;
				break;
			case 14:	
				if(GLogic.positions[18] || GLogic.positions[19])myRenderer.material = myOffMaterial;
				else myRenderer.material = myOnMaterial;
				break;
			case 15:
				if(GLogic.positions[19])myRenderer.material = myOffMaterial;
				else myRenderer.material = myOnMaterial;
				break;
			case 16:
				if(GLogic.positions[20])myRenderer.material = myOffMaterial;
				else myRenderer.material = myOnMaterial;
				break;
			case 17:	
				if(GLogic.positions[20])myRenderer.material = myOffMaterial;
				else myRenderer.material = myOnMaterial;
				break;
			case 18:
				if(GLogic.positions[21])myRenderer.material = myOffMaterial;
				else myRenderer.material = myOnMaterial;
				break;
			case 19:	
				if(GLogic.positions[21])myRenderer.material = myOffMaterial;
				else myRenderer.material = myOnMaterial;
				break;
			}
	}

	/// <summary>
	/// Drops 0.4 per frame until at or below posy. It then rises 0.2 per frame to a random height
	/// 0.3 to 0.7 above posy, and falls 0.2 per frame back down. Steps are per frame, not per
	/// second.
	/// </summary>
	public IEnumerator  moveDown ( float  posy  ){
		var ran = Random.Range(0.3f,0.7f);		
		while(myT.position.y > posy){
			var v = myT.position;
			v.y -= 0.4f;
			myT.position = v;
			yield return null;
			}
		while(myT.position.y < posy + ran){
			var v2 = myT.position;
			v2.y += 0.2f;
			myT.position = v2;
				yield return null;
		}
		while(myT.position.y > posy){
			var v3 = myT.position;
			v3.y -= 0.2f;
			myT.position = v3;
				yield return null;
	
		}
		// The loops can overshoot by up to one step, so y is set to posy exactly at the end.
		var v4 = myT.position;
		v4.y = posy;
		myT.position = v4;
	}

		public IEnumerator  moveTo ( Vector3  pos  ){
		while(Vector3.Distance(myT.position, pos) > 0.1f){
			// Each frame covers a fraction deltaTime*10 of the remaining distance, about 0.17 at
			// 60 frames per second. The approach slows as the ball nears the target.
			myT.position = Vector3.Lerp (myT.position, pos, Time.deltaTime * 10);
			yield return null;
		}
		// Lerp only comes near the target, so once within 0.1 the ball snaps onto it.
		myT.position = pos;
	}
		public  IEnumerator  shootOff (){
		var posy= myT.position.y + 3;
		var vel = 0f;
		var v3= myT.position;
		mySelector.active = false;
	while(myT.position.y < posy){
			// The speed grows by 2 per second each frame and is added to y, so the ball speeds up
			// until it is 3 units above its start.
			vel += Time.deltaTime * 2;
			v3= myT.position;
			v3.y += vel;
			myT.position = v3;
			
			yield return null;
			
		}
		// The whole game object is removed once it passes the target height.
		Destroy(gameObject);
	}

	public void  Main (){}
}
