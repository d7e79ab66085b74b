/*
 * Builds menu and credits screens from bare objects and checks their timed slides, texts, stored
 * credits and logged events. A, F, T and P add an untagged object with components, find one by
 * name, read its Text and give its position. Menu, Credits and Popup create the named objects the
 * screens are read back through. Each test steps frames or seconds, then checks PlayerPrefs
 * through GameData, the Answers event list and the Advertisement record.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Fabric.Answers;
using Xunit;

public class MenuTests : SceneTest
{
	static GameObject A(string n, params System.Type[] t) => LevelScene.Add(n, "Untagged", t);
	static GameObject F(string n) => GameObject.Find(n);
	static string T(string n) => F(n).GetComponent<Text>().text;
	static Vector3 P(GameObject g) => g.transform.position;

	static GameObject Panel(float x)
	{
		// The panels start at y = 30.
		GameObject p = A("P" + x);
		p.transform.position = new Vector3(x, 30, 0);
		return p;
	}

	[Fact]
	public void TutorialSlidesInAndATapSendsItAway()
	{
		// The camera sits at z = -10 so that screen rays pass through the tutorial's collider.
		LevelScene.Add("Cam", "MainCamera", typeof(Camera)).transform.position = new Vector3(0, 0, -10);
		var t = A("Tutorial", typeof(SistemaTutorial), typeof(SphereCollider), typeof(MobileMouseMap)).GetComponent<SistemaTutorial>();
		t.izquierdo = Panel(-10); t.centro = Panel(0); t.derecho = Panel(10);
		Host.RunSeconds(1.6f);
		// After 1.6 s the panels have slid from y = 30 down to y = 0.
		Assert.Equal(new Vector3(-10, 0, 0), P(t.izquierdo));
		// a press on the collider, then a release off it: nothing
		Input.SetTouches(new Touch(new Vector2(540, 960), TouchPhase.Began));
		Host.RunFrames(1);
		Input.SetTouches(new Touch(new Vector2(0, 0), TouchPhase.Ended));
		Host.RunSeconds(1);
		Assert.Equal(Vector3.zero, P(t.centro));
		// A release on the collider sends the side panels up to y = 60 and the centre down to y =
		// -60.
		Input.SetTouches(new Touch(new Vector2(540, 960), TouchPhase.Ended));
		Host.RunSeconds(1);
		Assert.Equal(new Vector3(-10, 60, 0), P(t.izquierdo));
		Assert.Equal(new Vector3(0, -60, 0), P(t.centro));
		Assert.Equal(new Vector3(10, 60, 0), P(t.derecho));
	}

	static SistemaBotones Menu(int levels)
	{
		Sound s = LevelScene.AddSound();
		GameObject ring = A("Anillo3", typeof(AudioSource));
		ring.transform.parent = s.transform;
		// The ring is given a clip so that it can play.
		ring.GetComponent<AudioSource>().clip = new AudioClip("a", 1);
		A("lock", typeof(SpriteRenderer)); A("TextWorld1", typeof(Text)); A("TextWorld2", typeof(Text));
		GameObject off = A("Button_OFF", typeof(Image), typeof(Button));
		// The OFF button starts fully transparent and not clickable, so its fade-in can be
		// measured.
		off.GetComponent<Image>().CrossFadeAlpha(0, 0, true);
		off.GetComponent<Button>().interactable = false;
		// Each level 1 to levels of world 1 gets two stars. Nine levels give the "18" read later.
		for (int l = 1; l <= levels; l++)
			PlayerPrefs.SetInt(GameData.GetStarsKey(1, l), 2);
		var m = A("Menu", typeof(SistemaBotones)).GetComponent<SistemaBotones>();
		m.izquierdo = A("L"); m.derecho = A("R"); m.boton = A("B"); m.nombre = A("N");
		return m;
	}

	/// <summary>
	/// This is true only for an exact alpha and a clickable button.
	/// </summary>
	static bool Off(float alpha) => F("Button_OFF").GetComponent<Image>().alpha == alpha && F("Button_OFF").GetComponent<Button>().interactable;

	[Fact]
	public void MenuButtonsSlideInAfterEightSeconds()
	{
		var m = Menu(9);
		PlayerPrefs.SetInt(GameData.GetStarsKey(2, 1), 1);
		Host.RunFrames(1);
		Assert.Equal(new Vector3(-65, 3, 0), P(m.izquierdo));
		Assert.Equal("18", T("TextWorld1"));
		Assert.Equal("1", T("TextWorld2"));
		Assert.True(F("lock").GetComponent<SpriteRenderer>().enabled);
		// By 8.2 s the name is hidden, five credits are stored, the ring plays and a single
		// Old_version event is logged.
		Host.RunSeconds(8.2f);
		Assert.False(m.nombre.activeSelf);
		Assert.Equal(5, GameData.GetCredits());
		Assert.True(F("Anillo3").GetComponent<AudioSource>().isPlaying);
		Assert.Equal("Old_version", Assert.Single(Answers.Events).Name);
		Host.RunSeconds(1.1f);
		// By 9.3 s the side buttons are at ±16 and the button is fading in. It is fully shown and
		// clickable by 9.8 s.
		Assert.Equal(new Vector3(-16, 3, 0), P(m.izquierdo));
		Assert.Equal(new Vector3(16, 3, 0), P(m.derecho));
		Assert.Equal(new Vector3(0, 50, 0), P(m.boton));
		Assert.InRange(F("Button_OFF").GetComponent<Image>().alpha, 0.1f, 0.9f);
		Host.RunSeconds(0.5f);
		Assert.True(Off(1));
	}

	[Fact]
	public void ASecondLoadSkipsTheSlide()
	{
		// With this flag set, the buttons are already in place on the first frame. No credits are
		// written and no event is logged.
		Config.animacionBotones = true;
		var m = Menu(10);
		Host.RunFrames(1);
		Assert.False(m.boton.activeSelf || m.nombre.activeSelf);
		Assert.Equal(new Vector3(16, 3, 0), P(m.derecho));
		Assert.False(F("lock").GetComponent<SpriteRenderer>().enabled);
		Host.RunSeconds(9);
		Assert.True(Off(1));
		Assert.False(PlayerPrefs.HasKey(GameData.CREDITS));
		Assert.Empty(Answers.Events);
	}

	static void Credits()
	{
		A("CreditText", typeof(Text)); A("HemeraInactiva"); A("RewardButton"); A("RewardButtonText", typeof(Text));
		A("TimerToCreditsLText", typeof(Text)); A("Wait");
		GameObject h = A("HemeraActiva", typeof(Image), typeof(Button));
		// The active Hemera button starts hidden and not clickable. The timer object is added
		// last.
		h.GetComponent<Image>().enabled = false;
		h.GetComponent<Button>().interactable = false;
		A("TimerToCredits", typeof(Text), typeof(OutOfCreditsTimer));
	}

	/// <summary>
	/// This is true when the timer text is hidden and the Hemera button is clickable.
	/// </summary>
	static bool Collapsed() => !F("TimerToCredits").GetComponent<Text>().enabled && F("HemeraActiva").GetComponent<Button>().interactable;

	[Fact]
	public void CountdownRefillsCreditsAndCollapses()
	{
		Application.systemLanguage = SystemLanguage.Spanish;
		GameData.SetCredits(0);
		Credits();
		Host.RunFrames(1);
		// With no credits, the countdown shows just under fifteen minutes, and the Wait object is
		// at x = 2.
		Assert.Matches(@"^14:5\d$", T("TimerToCredits"));
		Assert.Equal("0", T("CreditText"));
		Assert.Equal("Más créditos en", T("TimerToCreditsLText"));
		Assert.Equal("Ver vídeo", T("RewardButtonText"));
		Assert.Equal(2, P(F("Wait")).x);
		// Storing the current time as the credit time makes the next frame refill five credits and
		// collapse the timer.
		PlayerPrefs.SetString(GameData.CREDITS_TIME, System.DateTime.Now.Ticks.ToString());
		Host.RunFrames(1);
		Assert.Equal(5, GameData.GetCredits());
		Assert.Equal("5", T("CreditText"));
		Assert.True(Collapsed() && F("HemeraActiva").GetComponent<Image>().enabled);
		Assert.False(F("TimerToCreditsLText").GetComponent<Text>().enabled);
		float y = P(F("HemeraInactiva")).y;
		Host.RunFrames(1);
		// One frame later the inactive Hemera has moved up by 50.
		Assert.Equal(y + 50, P(F("HemeraInactiva")).y);
	}

	[Fact]
	public void CreditsLeftAreNotToppedUp()
	{
		// Three credits are kept unchanged. The text stays in English and Wait stays at x = 0.
		GameData.SetCredits(3);
		Credits();
		Host.RunFrames(2);
		Assert.Equal("3", T("CreditText"));
		Assert.Equal(3, GameData.GetCredits());
		Assert.True(Collapsed());
		Assert.Equal("More credits in", T("TimerToCreditsLText"));
		Assert.Equal(0, P(F("Wait")).x);
	}

	static RewardButton Popup()
	{
		GameData.SetCredits(0);
		Credits();
		A("CreditsPopup");
		var rb = F("RewardButton").AddComponent<RewardButton>();
		Host.RunFrames(1);
		return rb;
	}

	[Fact]
	public void AFinishedVideoGivesCreditsThenClosesThePopup()
	{
		Popup().ShowRewardedAd();
		GameObject popup = F("CreditsPopup");
		Host.RunFrames(1);
		// A finished video (the default result here) logs one rewardedVideo show, refills five
		// credits, and logs the started and finished events in that order.
		Assert.Equal("rewardedVideo", Assert.Single(Advertisement.Shown));
		Assert.Equal(5, GameData.GetCredits());
		Assert.True(Collapsed());
		Assert.Equal(new[] { "Add_started", "Add_finished" }, Answers.Events.Select(e => e.Name));
		// The popup is still open 60 frames after the video and closed on the next one.
		Host.RunFrames(60);
		Assert.True(popup.activeSelf);
		Host.RunFrames(1);
		Assert.False(popup.activeSelf);
		// Shown again when credits run out, it stays open.
		popup.SetActive(true);
		Host.RunFrames(2);
		Assert.True(popup.activeSelf);
	}

	[Fact]
	public void ASkippedVideoGivesNothingAndCreditsLeftJustClose()
	{
		RewardButton rb = Popup();
		Advertisement.Result = ShowResult.Skipped;
		rb.ShowRewardedAd();
		// A skipped video leaves the credits at 0 and the popup open.
		Host.RunFrames(70);
		Assert.Equal(0, GameData.GetCredits());
		Assert.False(Collapsed());
		Assert.NotNull(F("CreditsPopup"));
		GameData.SetCredits(1);
		rb.ShowRewardedAd();
		// With a credit left, the call closes the popup and shows no second video.
		Assert.Null(F("CreditsPopup"));
		Assert.Single(Advertisement.Shown);
	}
}
