/*
 * Fills in a level portal from its LevelInfo and animates it every frame. Start sets the title,
 * the typed artist line and the padlock's lock code, starts the audio preview and tints the glow
 * by difficulty. Update shrinks the portal and shifts it sideways the further it sits vertically
 * from portalWheel. It also moves the title between its two local heights while one of the two
 * lerp animations plays. PopInfo and PopBack start those animations from outside.
 */
using UnityEngine;

public sealed class LevelPortalScript : MonoBehaviour
{
    public GameObject portalWheel;
    public GameObject songTitle;
    public GameObject songArtist;
    public GameObject logo;
    public GameObject lockObject;
    public GameObject preview;

    public LevelInfo levelInfo;

    private Vector3 localScale;
    private IAnimation titleMoveUp;
    private IAnimation titleMoveDown;

	// Use this for initialization
	private void Start ()
    {
        // Setup
        songTitle.GetComponent<TextMesh>().text = levelInfo.Name;
        songArtist.GetComponent<TextTyperScript>().text = "By " + levelInfo.Artist;
        songArtist.GetComponent<TextTyperScript>().letterInterval = 0.01f;
        songArtist.GetComponent<TextTyperScript>().Reset();

        lockObject.GetComponent<SwitchActiveByLockCode>().lockCode = levelInfo.requiredLockCode;

        // Store the starting scale, because Update divides this stored value each frame; dividing
        // transform.localScale itself would shrink it again on every frame.
        localScale = transform.localScale;

        preview.audio.clip = levelInfo.audioPreview;
        preview.audio.Play();

        // Setup color
        Color[] colors = new Color[] { Color.green, Color.yellow, Color.red, Color.magenta, Color.white };

        // Difficulty indexes the five-colour table, so it must be 0 to 4, and any other value
        // throws; for example, 2 gives red.
        Color color = colors[levelInfo.Difficulty];
        renderer.material.SetColor("_GlowColor", color);
        renderer.material.SetColor("_TintColor", color);

        // Setup title animation
        titleMoveUp = LerpAnimation.Create(0, 1, 0.2f);
        titleMoveDown = LerpAnimation.Create(1, 0, 0.2f);
	}
	
	// Update is called once per frame
	private void Update ()
    {
        Vector3 offset = portalWheel.transform.position - transform.position;

        // Scaling depending on position	
        float factor = -Mathf.Abs(offset.y / 20f);
        float factor2 = 1f - factor;
        Vector3 localPosition = transform.localPosition;

        transform.localScale = localScale / factor2;
        transform.localPosition = new Vector3(factor, localPosition.y, 0);

        // Both animations are advanced and applied every frame; if both were playing, the down
        // animation's write comes second and wins.
        titleMoveUp.Update(Time.deltaTime);
        if (titleMoveUp.State == AnimationState.Playing)
        {
            songTitle.transform.localPosition = Vector3.Lerp(new Vector3(1, 0, 0), new Vector3(1, 0.3f, 0), titleMoveUp.Current);
        }

        titleMoveDown.Update(Time.deltaTime);
        if (titleMoveDown.State == AnimationState.Playing)
        {
            // Same endpoints as the rise, but titleMoveDown runs from 1 to 0, so the title moves
            // back from y 0.3 to 0.
            songTitle.transform.localPosition = Vector3.Lerp(new Vector3(1, 0, 0), new Vector3(1, 0.3f, 0), titleMoveDown.Current);
        }
	}

    /// <summary>
    /// Raises the title and types the artist line again; PopBack only lowers the title and leaves
    /// the artist text as it is.
    /// </summary>
    public void PopInfo()
    {
        titleMoveUp.Reset();
        titleMoveUp.Play();
        songArtist.GetComponent<TextTyperScript>().Play("By " + levelInfo.Artist);
    }

    public void PopBack()
    {
        titleMoveDown.Reset();
        titleMoveDown.Play();
    }
}
