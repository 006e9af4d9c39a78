/*
 * Tests drive the game's scripts through the test engine and check what they visibly do. They
 * cover the name filter, the sound option, audio sources, pause and quit, loading saved settings
 * at start, ball looks and motion, button textures and the registration helpers. Most tests start
 * from Player.FirstScene. Static GameManager fields carry settings between calls, so each test
 * sets the ones it depends on first.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScriptTests : GameTest {
	[Fact]
	public void NameFilterRefusesBadWordsInAnyCase() {
		GameManager manager = Player.FirstScene();
		Assert.True(manager.checkBadnames("Ace Player"));
		Assert.False(manager.checkBadnames("xxFuCkxx"));
	}

	[Fact]
	public void SoundOptionDecidesEffectsAndMusic() {
		GameManager manager = Player.FirstScene();
		// The asserts below fix the option mapping: 0 gives neither, 1 effects only, 2 music only
		// and 3 both, so effects follow the low bit and music the high bit.
		bool[] sfx = new bool[4], music = new bool[4];
		for (int i = 0; i < 4; i++) {
			GameManager.opt_sound = i;
			manager.setSound();
			sfx[i] = manager.can_sfx();
			music[i] = manager.can_music();
			// After setSound, the music clip must be playing exactly when can_music allows it.
			Assert.Equal(music[i], manager.audioclip.isPlaying);
		}
		Assert.Equal(new[] { false, true, false, true }, sfx);
		Assert.Equal(new[] { false, false, true, true }, music);
	}

	[Fact]
	public void PlayAudioTakesAFreeSource() {
		GameManager manager = Player.FirstScene();
		// With music only, playAudio must start nothing. Then, with effects on, two calls in a row
		// must spread over two sources, because the first is still playing.
		GameManager.opt_sound = 2;
		manager.playAudio(3);
		Assert.False(manager.audios[0].isPlaying);
		GameManager.opt_sound = 1;
		manager.playAudio(3);
		manager.playAudio(3);
		Assert.True(manager.audios[1].isPlaying);
	}

	[Fact]
	public void PauseStopsMusicResumeRestartsItQuitStopsIt() {
		GameManager manager = Player.FirstScene();
		GameManager.opt_sound = 3;
		manager.setSound();
		Player.Command("pause");
		Assert.False(manager.audioclip.isPlaying);
		Player.Command("resume");
		Assert.True(manager.audioclip.isPlaying);
		// Quitting must also stop the music that resume restarted.
		Application.Quit();
		Assert.False(manager.audioclip.isPlaying);
	}

	[Fact]
	public void StartLoadsSavedSettingsThenTheTitleWithNoServer() {
		PlayerPrefs.SetString("uname", "Ann");
		PlayerPrefs.SetInt("bestScore", 77);
		PlayerPrefs.SetInt("opt_sound", 1);
		PlayerPrefs.SetInt("opt_theme", 2);
		// Integer prefs of 1 and 0 are expected back as true and false flags.
		PlayerPrefs.SetInt("twitter_message_c4", 1);
		PlayerPrefs.SetInt("twitter_message_c5", 0);
		// Starts true so the test shows that start clears it when no server is served.
		GameManager.isInternet = true;
		Player.FirstScene();
		RunUntil(() => Application.loadedLevelName == "_Title");
		Assert.Equal("_Title", Application.loadedLevelName);
		Assert.Equal("Ann", GameManager.uname);
		Assert.Equal(77, GameManager.bestScore);
		Assert.Equal(1, GameManager.opt_sound);
		Assert.Equal(2, GameManager.opt_theme);
		Assert.True(GameManager.twitter_message_c4);
		Assert.False(GameManager.twitter_message_c5);
		Assert.False(GameManager.isInternet);
	}

	/// <summary>
	/// Builds a ball with every field filled while the object is inactive. It is activated last, so
	/// whatever runs on activation already sees the fields. The material checks right after
	/// creation depend on that.
	/// </summary>
	private static ball Ball(string name) {
		GameObject go = new GameObject(name);
		go.active = false;
		ball b = go.AddComponent<ball>();
		b.mySelector = new GameObject("selector");
		b.myRenderer = go.AddComponent<Renderer>();
		b.myMesh = go.AddComponent<MeshFilter>();
		b.myOnMaterialGreen = new Material { name = "on green" };
		b.myOffMaterialGreen = new Material { name = "off green" };
		b.myOnMaterialRed = new Material { name = "on red" };
		b.myOffMaterialRed = new Material { name = "off red" };
		b.meshes = new Mesh[] { new Mesh { name = "one" }, new Mesh { name = "two" }, new Mesh { name = "three" } };
		b.GLogic = new GameObject("logic").AddComponent<GameLogic>();
		go.active = true;
		return b;
	}

	[Fact]
	public void BallTakesMaterialsMeshesAndDimsWhenCovered() {
		GameManager.bonusLevel = true;
		Assert.Equal("on red", Ball("0").myRenderer.material.name);
		GameManager.bonusLevel = false;
		ball b = Ball("0");
		Assert.Equal("on green", b.myRenderer.material.name);
		Assert.False(b.mySelector.active);
		// Index 1 picks the first mesh and index 0 picks the last ("three"), so the mesh shown is
		// meshes[n - 1], with 0 wrapping to the end.
		b.swapMe(1);
		Assert.Equal("one", b.myMesh.mesh.name);
		b.swapMe(0);
		Assert.Equal("three", b.myMesh.mesh.name);
		// Marking position 4 as taken must switch the ball to its off material, and clearing it
		// must restore the on material.
		b.GLogic.positions[4] = true;
		b.checkPos();
		Assert.Equal("off green", b.myRenderer.material.name);
		b.GLogic.positions[4] = false;
		b.checkPos();
		Assert.Equal("on green", b.myRenderer.material.name);
	}

	[Fact]
	public void BallMovesOntoItsTargetsAndShootsOff() {
		ball b = Ball("5");
		b.transform.position = new Vector3(0, 5, 0);
		// A zero delay must bring the ball down to y 0 within one run step.
		b.StartCoroutine(b.moveDown(0));
		RunUntil(() => false, 1);
		Assert.Equal(0f, b.transform.position.y);
		Vector3 target = new Vector3(3, 0, 1);
		b.StartCoroutine(b.moveTo(target));
		RunUntil(() => b.transform.position.x == 3, 3);
		Assert.Equal(target, b.transform.position);
		b.StartCoroutine(b.shootOff());
		// shootOff ends by removing the ball from the engine's object list.
		RunUntil(() => !Engine.objects.Contains(b.gameObject), 3);
		Assert.DoesNotContain(b.gameObject, Engine.objects);
	}

	[Fact]
	public void ButtonShowsHoverTextureAndQuitButtonQuits() {
		GameObject go = new GameObject("button");
		ButtonStates states = go.AddComponent<ButtonStates>();
		go.AddComponent<GUITexture>();
		states.normal = new Texture { name = "normal" };
		states.over = new Texture { name = "over" };
		// SendMessage stands in for the mouse, so ButtonStates swaps textures on enter and exit.
		go.SendMessage("OnMouseEnter");
		Assert.Equal("over", states.guiTexture.texture.name);
		go.SendMessage("OnMouseExit");
		Assert.Equal("normal", states.guiTexture.texture.name);
		go.AddComponent<QuitButtonTwo>();
		go.SendMessage("OnMouseDown");
		Assert.True(Engine.quitting);
	}

	[Fact]
	public void RegistrationCheckRefuses() {
		Assert.False(CheckHS.DoCheckHS());
		Assert.Equal(0, DHS.GetMac("12-34", "00-11-22-33-44-55", ""));
		// Twelve "001" groups joined by dashes, which still yield 0.
		string wellFormed = string.Join("-", Enumerable.Repeat("001", 12));
		Assert.Equal(0, DHS.GetMac(wellFormed, "00-11-22-33-44-55", ""));
		Assert.Equal("cba", DHS.Rev("abc"));
		Assert.Equal("007", DHS.Rpad("7", 3));
		// shell returns the command's output text, trailing newline included.
		Assert.Equal("hello\n", HSQuery.shell("echo", "hello"));
	}
}
