/*
 * Drives the menu scene: a locked chapter opens the buy box without navigating, cap1 and intro log
 * their navigation and set shared state, the Chapter scene shows the chapter chosen in the menu,
 * and hovering switches the hand cursor and the shine effect.
 */
using System.Linq;
using EduUtils.Interface;
using EduUtils.Interface.InterfacePlayList;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void Menu_LockedChaptersShowTheBuyBoxWhileCap1AndIntroNavigate()
    {
        Load("Menu");
        Wait(0.5f);
        var cap2 = Find("cap2");
        Click(cap2);
        Assert.True(One<MainInterface>().buyBox.activeSelf);
        Assert.NotNull(cap2.GetComponent<_2dxFX_GrayScale>());
        // No navigation line was logged, so the locked chapter stayed on the menu.
        Assert.DoesNotContain(host.Lines, line => line.StartsWith("Navigation"));

        // Setting the index to 3 first makes the later check for 0 prove that clicking cap1 resets
        // it.
        ActionList.currentChapterIndex = 3;
        Click(Find("cap1"));
        Assert.Equal("Navigation: START CAPITOL ", host.Lines.Last());
        Assert.Equal(0, ActionList.currentChapterIndex);
        Assert.True(Find("cap1").transform.GetChild(0).gameObject.activeSelf);
        Assert.False(cap2.transform.GetChild(0).gameObject.activeSelf);

        Click(Find("intro"));
        Assert.Equal("Navigation: START MOVIE ", host.Lines.Last());
        Assert.Equal("intro.mp4", MovieConfig.current.movieName);
        Assert.Equal(MovieConfig.MovieType.NORMAL, MovieConfig.current.movieType);
    }

    [Fact]
    public void Chapter_TheIndicatorShowsTheChapterThatWasOpened()
    {
        Load("Menu");
        Wait(0.5f);
        // The index is set to 2 before cap1 is clicked, and the indicator in the freshly loaded
        // Chapter scene must still show chapter1, so the menu's choice carries across the scene
        // load.
        ActionList.currentChapterIndex = 2;
        Click(Find("cap1"));
        Load("Chapter");
        Assert.Equal("chapter1", One<RoboLisa_Indicator>().CurrentChild.name);
    }

    [Fact]
    public void Menu_HoverTurnsTheHandCursorOnAndTheControllerSetsIt()
    {
        Load("Menu");
        Wait(0.5f);
        var cap1 = Find("cap1").GetComponent<InterfacceRoboLisaButton>();
        host.Hover(cap1.gameObject);
        Assert.Same(cap1.handCursor, Cursor.current);
        Assert.True(cap1.GetComponent<_2dxFX_Shiny_Reflect>().enabled);
        Assert.Equal("Playing sound: hover cap1", host.Lines.Last());
        // Hovering "ui" counts as leaving cap1: it brings back the system cursor (null) and
        // switches the shine off.
        host.Hover(Find("ui"));
        Assert.Null(Cursor.current);
        Assert.False(cap1.GetComponent<_2dxFX_Shiny_Reflect>().enabled);

        var controller = One<RoboLisaUI_Controller>();
        controller.SetCursor(true);
        Assert.Same(controller.handCursor, Cursor.current);
        controller.SetCursor(false);
        Assert.Null(Cursor.current);
    }
}
