/*
 * Checks menus, dialogs and settings of a launched scene; Setup.Launch clears the preferences and
 * stores only the keys given, while one test builds a Scene directly to see what survives a
 * restart.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	[Fact]
	public void LaunchAppliesSavedSettingsAndClosesInfo()
	{
		// With ARay, TCloth and Sounds stored as 0, the scene is expected to show rayB, the
		// "tappeto1" and "sponda1" materials and a silent listener.
		var scene = Setup.Launch(1048, 622, ("ARay", 0), ("TCloth", 0), ("Sounds", 0));
		Assert.False(scene["rayA"].activeSelf);
		Assert.True(scene["rayB"].activeSelf);
		Assert.Equal("tappeto1", scene["bed"].GetComponent<Renderer>().material.name);
		Assert.Equal("sponda1", scene["cushion2"].GetComponent<Renderer>().material.name);
		Assert.Equal(0, AudioListener.volume);
		Assert.False(scene.Get<Image>("infoLogo").enabled);
	}

	[Fact]
	public void MenuOutsideAGameShowsExitAndBackClosesOnlyTheDialog()
	{
		var scene = Setup.Launch();
		scene.Press("OpenMenu");
		Assert.True(scene["MenuExit"].activeSelf);
		Assert.False(scene["MenuStop"].activeSelf);
		scene.Press("OpenDialog", "2");
		// The first BackMenu closes only the help dialog; the second leaves the menu.
		scene.Press("BackMenu");
		Assert.False(scene["helpDialog"].activeSelf);
		scene.Press("BackMenu");
		scene.Press("CloseMenu");
		Assert.True(scene["MenuBar"].activeSelf);
	}

	[Fact]
	public void SavedSettingsAreShownAndKeptAcrossARestart()
	{
		var scene = Setup.Launch();
		scene.Press("OpenDialog", "0");
		Assert.True(scene.Get<Toggle>("checkClth2").isOn);
		scene.Get<Toggle>("checkRay3").isOn = false;
		scene.Get<Toggle>("checkClth2").isOn = false;
		scene.Press("SaveSettings");
		Assert.False(scene["settForm"].activeSelf);
		Assert.False(scene["rayC"].activeSelf);

		// Building a Scene directly does not call PlayerPrefs.DeleteAll as Setup.Launch does, so
		// the saved toggles are read again at Start.
		scene = new Scene();
		scene.Start();
		Assert.False(scene["rayC"].activeSelf);
		Assert.Equal("tappeto1", scene["bed"].GetComponent<Renderer>().material.name);
		scene.Press("OpenDialog", "0");
		Assert.False(scene.Get<Toggle>("checkRay3").isOn);
		Assert.True(scene.Get<Toggle>("checkClth1").isOn);
	}

	[Fact]
	public void BestFiveShowSixDigitsOrADash()
	{
		// Score2 of 90 and an unstored Point1 both show "-", while 300 shows six digits.
		var scene = Setup.Launch(1048, 622, ("Score1", 300), ("Score2", 90), ("GameP1", 2), ("Accy1", 75));
		scene.Press("OpenDialog", "1");
		Assert.Equal("000300", scene.Get<Text>("Score1").text);
		Assert.Equal("-", scene.Get<Text>("Score2").text);
		Assert.Equal("2", scene.Get<Text>("GameP1").text);
		Assert.Equal("-", scene.Get<Text>("Point1").text);
		Assert.Equal("75", scene.Get<Text>("Accy1").text);
	}

	[Fact]
	public void HelpGoesToASectionALeafAndBackUp()
	{
		var scene = Setup.Launch();
		scene.Press("OpenDialog", "2");
		Assert.Equal("→ Introduzione al menu", scene.Get<Text>("helpLink4").text);
		scene.Press("OpenHelpPage", "6");
		// Page 6 is a section and 5 a leaf in it; each BackHelp climbs one level.
		scene.Press("OpenHelpPage", "5");
		Assert.Equal("Penalità, falli e perdita del 'rack':", scene.Get<Text>("helpTitle").text);
		scene.Press("BackHelp");
		Assert.Equal("Regolamento di gioco e punteggio", scene.Get<Text>("helpTitle").text);
		scene.Press("OpenHelpPage", "2");
		Assert.Equal("Biliardo ed equipaggiamento:", scene.Get<Text>("helpTitle").text);
		scene.Press("BackHelp");
		scene.Press("BackHelp");
		Assert.Equal("→ Introduzione al menu", scene.Get<Text>("helpLink4").text);
		Assert.False(scene["helpBackTop"].activeSelf);
	}

	[Fact]
	public void InfoOpensAndCloses()
	{
		var scene = Setup.Launch();
		scene.Press("OpenDialog", "3");
		Assert.True(scene.Get<Image>("infoLogo").enabled && scene.Get<Text>("infoCopyright").enabled);
		scene.Press("OpenDialog", "3");
		Assert.False(scene.Get<Image>("infoLogo").enabled || scene.Get<Text>("infoCopyright").enabled);
	}

	[Fact]
	public void ExitAsksAQuestionThenQuits()
	{
		var scene = Setup.Launch();
		bool quit = false;
		System.Action onQuit = () => quit = true;
		Application.quitting += onQuit;
		scene.Press("QuestionExit");
		Assert.True(scene["questionDialog"].activeSelf);
		scene.Press("QuestionClose");
		Assert.False(scene["questionDialog"].activeSelf);
		Assert.False(quit);
		scene.Press("Exit");
		// The handler is removed before the last assert, so a failing assert leaves nothing
		// subscribed for later tests.
		Application.quitting -= onQuit;
		Assert.True(quit);
	}
}
