/*
 * Drives the combo counter display and the announcement banner. Each frame the counter text, size
 * and colour are rebuilt from the player's ComboCounter. Separately, Rollout is subscribed in
 * Awake to the ComboTextAction events of both the player and the music player, and shows one of
 * four banners with matching particles. OnDestroy removes both subscriptions so neither event
 * keeps calling this object after it is gone.
 */
using UnityEngine;

public class Combo : MonoBehaviour {

	public Transform ComboPhraseTransform;
	public tk2dTextMesh CombophraseText;

	public ParticleSystem Particles1;
	public ParticleSystem Particles2;
	public ParticleSystem Particles3;
	public ParticleSystem BossParticles;

	tk2dTextMesh _text;
	PlayerControl _player;
	MusicPlayer _musicplayer;
	tk2dTextMesh _textmesh;

	void Awake(){
		_text = gameObject.GetComponent<tk2dTextMesh> ();
		_player = FindObjectOfType<PlayerControl>();
		_musicplayer = FindObjectOfType<MusicPlayer> ();
		_textmesh = gameObject.GetComponent<tk2dTextMesh> ();

		_player.ComboTextAction += Rollout;
		_musicplayer.ComboTextAction += Rollout;
	}

	// Update is called once per frame
	void Update () {
		_text.text = "x" + _player.ComboCounter;
		// Grows 1.8% per combo step, e.g. a combo of 10 gives scale 1.18 on x and y.
		transform.localScale = new Vector3(1+0.018f*_player.ComboCounter,1+0.018f*_player.ComboCounter,1f);
		// Colour shifts from blue at 0 toward green and then red: a combo of 10 gives (0, 1, 0.5)
		// and 25 gives (0.5, 1, 0), the blue term being clamped at 0 from 20 up.
		_textmesh.color = new Color(Mathf.Max(0f,(_player.ComboCounter-20)*0.1f),Mathf.Min(_player.ComboCounter*0.1f,1f)-Mathf.Max((_player.ComboCounter-30)*0.1f,0f),Mathf.Max(0f,1-_player.ComboCounter*0.05f));
	}

	public void Rollout(int rollouttype){
		// Every case first turns all four particle objects off, so only the one chosen afterwards
		// stays on; types outside 0 to 3 change nothing.
		switch (rollouttype){
		case 0:
			Particles1.gameObject.SetActive(false);
			Particles2.gameObject.SetActive(false);
			Particles3.gameObject.SetActive(false);
			BossParticles.gameObject.SetActive(false);
			CombophraseText.color = new Color(0f,0f,1f);
			CombophraseText.color2 = new Color(0.5f,0.5f,1f);
			ComboPhraseTransform.localScale = new Vector3(1.5f,1.5f,1.5f);
			CombophraseText.text = "Combo!";
			ComboPhraseTransform.GetComponent<Animator>().SetTrigger("RollTime");
			Particles1.gameObject.SetActive(true);
			break;
		case 1:
			Particles1.gameObject.SetActive(false);
			Particles2.gameObject.SetActive(false);
			Particles3.gameObject.SetActive(false);
			BossParticles.gameObject.SetActive(false);
			CombophraseText.color = new Color(1f,1f,0f);
			CombophraseText.color2 = new Color(1f,1f,0.5f);
			ComboPhraseTransform.localScale = new Vector3(1.55f,1.55f,1.55f);
			CombophraseText.text = "Super Combo!";
			ComboPhraseTransform.GetComponent<Animator>().SetTrigger("RollTime");
			Particles2.gameObject.SetActive(true);
			break;
		case 2:
			Particles1.gameObject.SetActive(false);
			Particles2.gameObject.SetActive(false);
			Particles3.gameObject.SetActive(false);
			BossParticles.gameObject.SetActive(false);
			CombophraseText.color = new Color(1f,0f,0f);
			CombophraseText.color2 = new Color(1f,0.5f,0.5f);
			ComboPhraseTransform.localScale = new Vector3(1.7f,1.7f,1.7f);
			CombophraseText.text = "Brutal Combo!";
			ComboPhraseTransform.GetComponent<Animator>().SetTrigger("RollTime");
			Particles3.gameObject.SetActive(true);
			break;
		// The boss banner uses the RollTime2 trigger instead of RollTime, and the boss particles.
		case 3:
			Particles1.gameObject.SetActive(false);
			Particles2.gameObject.SetActive(false);
			Particles3.gameObject.SetActive(false);
			BossParticles.gameObject.SetActive(false);
			CombophraseText.color = new Color(1f,0f,0f);
			CombophraseText.color2 = new Color(1f,0.75f,0f);
			ComboPhraseTransform.localScale = new Vector3(1.5f,1.5f,1.5f);
			CombophraseText.text = "Boss Approaching!";
			ComboPhraseTransform.GetComponent<Animator>().SetTrigger("RollTime2"); 
			BossParticles.gameObject.SetActive(true);
			break;
		}
	}

	public void OnDestroy(){
		_player.ComboTextAction -= Rollout;
		_musicplayer.ComboTextAction -= Rollout;
	}
}
