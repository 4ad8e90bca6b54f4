/*
 * Drives the Gallery scene by commands and checks its texts, sprite alphas and lock panel. Names
 * collects the text of each "GalleryArtName(Clone)" in SceneObjects order. MarkAlpha reads the
 * first child sprite of one such entry.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GalleryTests : Play
{
	static string[] Names()
	{
		return Engine.SceneObjects.Where(o => o.name == "GalleryArtName(Clone)").Select(o => o.GetComponent<TextMesh>().text).ToArray();
	}

	static float MarkAlpha(int picture)
	{
		// ElementAt picks entries in SceneObjects order, so the index works only while that order
		// follows the pictures.
		return Engine.SceneObjects.Where(o => o.name == "GalleryArtName(Clone)").ElementAt(picture).GetComponentInChildren<SpriteRenderer>().color.a;
	}

	[Fact]
	public void TheGalleryListsEveryPictureByNameInTheLanguage()
	{
		Open("Gallery");
		Assert.Equal(new[] { "Light and Dark", "The Planet", "First Steps", "Bright Star", "Demon Smasher", "The Long Road", "Constellation", "Demon Storm" }, Names());
		Language.SetLanguage("Japanese");
		Open("Gallery");
		Assert.Equal("光と闇", Names()[0]);
	}

	[Fact]
	public void AnOpenPictureShowsWithItsDescriptionAndANewMarkUntilSeen()
	{
		Open("LevelSelect");
		Open("Gallery");
		Assert.Equal("Two spirits, one purpose.", Text("Message"));
		Assert.Equal(1f, Find("Picture0").GetComponent<SpriteRenderer>().color.a);
		Assert.Equal(0f, Find("Picture1").GetComponent<SpriteRenderer>().color.a);
		Assert.Equal(1f, MarkAlpha(1));
		Assert.False(Find("LockBack").activeInHierarchy);
		// Moving down one entry shows picture 1 and records it as seen. On reopening, the marks of
		// pictures 0 to 2 read alpha 0.
		Run("axis Vertical -1\nframes 2");
		Assert.Equal("Where the demons dwell.", Text("Message"));
		Assert.True(SaveManager.HasSeenThisArt(1));
		Open("Gallery");
		Assert.Equal(0f, MarkAlpha(0));
		Assert.Equal(0f, MarkAlpha(1));
		Assert.Equal(0f, MarkAlpha(2));
	}

	[Fact]
	public void ALockedPictureShowsItsLockCountAndProgress()
	{
		// Levels 1-1 and 1-2 get scores and the smash table gets 100. Two Downs then reach picture
		// 2, whose lock reads "2 / 5".
		SaveManager.SetScore(1, 1, 6);
		SaveManager.SetScore(1, 2, 9);
		SaveManager.AddHighSmashScore(100);
		Open("Gallery");
		Run("click Down\nframes 2\nclick Down\nwait 3");
		Assert.True(Find("LockCheck").activeInHierarchy);
		Assert.False(Find("LockStar").activeInHierarchy);
		Assert.Equal("2 / 5", Text("LockText"));
		Assert.Equal(0f, Find("Picture2").GetComponent<SpriteRenderer>().color.a);
		Assert.Equal("", Text("Message"));
		// The bar top is sized by progress: 2 of 5 is 0.4 of 64 px, or 25.6 px, within one pixel.
		Assert.Equal(64 * 0.4f, Find("LockBarTop").GetComponent<SpriteRenderer>().sprite.rect.width, 1);
		// Down, Down, Up, Down, Up, Down, Down in all ends on picture 3, the star lock. The next
		// Down reaches picture 4, the demon lock.
		Run("click Up\nframes 2\nclick Down\nframes 2\nclick Up\nframes 2\nclick Down\nframes 2\nclick Down\nframes 2");
		Assert.True(Find("LockStar").activeInHierarchy);
		Assert.Equal("1 / 5", Text("LockText"));
		Run("axis Vertical -1\nframes 2");
		Assert.True(Find("LockDemon").activeInHierarchy);
		Assert.Equal("100 / 500", Text("LockText"));
	}

	[Fact]
	public void UpAndDownStopAtTheEndsAndBackReturns()
	{
		Open("Gallery");
		Run("axis Vertical 1\nframes 2");
		Assert.Equal("Two spirits, one purpose.", Text("Message"));
		// Nine Downs is more than the list of eight needs, so the selection stops on the last
		// picture.
		for (int i = 0; i < 9; i++)
			Run("axis Vertical -1\nframes 2");
		Assert.Equal("0 / 3000", Text("LockText"));
		Run("press Back\nframes 2");
		Assert.Equal("LevelSelect", Scene);
	}
}
