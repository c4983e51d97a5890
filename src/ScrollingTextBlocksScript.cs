/*
 * Spawns one block per character of text in a playfield lane and shows that letter from a 26-cell
 * texture strip. Each block slides across with its own chained animation, started in Start.
 */
using UnityEngine;

public class ScrollingTextBlocksScript : MonoBehaviour {
	
	public GameObject lettera;
	public string text = "ABB";
	public int lane = 4;
	public float delay;
	
	GameObject[] letterBlocks;
	IAnimation[] animations;
	
	// Use this for initialization
	void Start () {

		letterBlocks = new GameObject[text.Length];
		animations = new IAnimation[text.Length];

		for ( int i = 0; i < text.Length; i++ )
		{
			letterBlocks[i] = Instantiate(lettera) as GameObject;
			letterBlocks[i].transform.parent = Services.Playfield.transform;
			letterBlocks[i].transform.localRotation = Quaternion.Euler(Vector3.zero);
			
			float scale = Services.PlayfieldScript.BoxScale;
			// Row centre for the lane: lane 4 with BoxScale 0.1 gives 0.5 - 0.4 - 0.05 = 0.05.
			float y = 0.5f - lane * scale - scale / 2.0f;
			
			letterBlocks[i].transform.localPosition = new Vector3(-0, y, 0);
			letterBlocks[i].transform.localScale = new Vector3(scale/2, scale/2, 0);
			
			// Each block plays its own chain of delay and overshoot steps and starts it at once.
			animations[i] = DelayAnimation.Create(-1.5f, delay).Chain(OvershootAnimation.Create(-1.5f, 1f, 1.5f, 1.2f).Chain(DelayAnimation.Create(1f, 1f)).Chain(OvershootAnimation.Create(4f, 1f, 1.5f, 1.2f, true)));
			animations[i].Play();
			
			int letterIndex = LetterToIndex(text.ToUpper().ToCharArray()[i]);
			
			// The strip holds 26 cells side by side; 'C' is index 2, so its offset is 2/26.
			float cellSize = 1.0f/26.0f;
			letterBlocks[i].renderer.material.SetTextureScale("_MainTex", new Vector2(cellSize, 1));
			letterBlocks[i].renderer.material.SetTextureScale("_GlowTex", new Vector2(cellSize, 1));
			letterBlocks[i].renderer.material.SetTextureOffset("_MainTex", new Vector2(cellSize*letterIndex, 0));
			letterBlocks[i].renderer.material.SetTextureOffset("_GlowTex", new Vector2(cellSize*letterIndex, 0));
			
			print(letterIndex);

		}

	}

	private int LetterToIndex(char letter)
	{
		// Expects an uppercase letter; Start uppercases the text before calling.
		return letter - 'A';
	}
	
	// Update is called once per frame
	void Update () {

		for ( int i = 0; i < letterBlocks.Length; i++ )
		{
			animations[i].Update(Time.deltaTime);
			
			if ( animations[i].State == AnimationState.Playing )
			{
				float scale = Services.PlayfieldScript.BoxScale;
				float y = 0.5f - lane * scale - scale / 2.0f;
				
				float x = 1-animations[i].Current;
				
				// Blocks sit half a box apart, so with BoxScale 0.1 the third letter is 0.1 to the
				// right of the first.
				x += i*scale/2;
				
				letterBlocks[i].transform.localPosition = new Vector3(x, y, 0);
			}
		}
	}
}
