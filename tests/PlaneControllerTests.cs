using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// xunit makes a new instance for each test, so each lays a fresh scene.
public class PlaneControllerTests {

	readonly PlaneController plane = new Scene ().plane;

	[Fact]
	public void StartsInPlaneMode () {
		plane.enabled = false;
		Assert.False (plane.flyAudio.isPlaying);
		plane.disableControlles [0].SetActive (false);
		plane.fireButton.SetActive (true);
		plane.fireButton.GetComponent<Image> ().enabled = true;
		plane.enabled = true;
		Assert.All (plane.disableControlles, c => Assert.True (c.activeSelf));
		Assert.False (plane.fireButton.activeSelf || plane.fireButton.GetComponent<Image> ().enabled);
		Assert.True (plane.flyAudio.isPlaying);
	}

	[Theory]
	[InlineData (3, 8f)]
	[InlineData (2, 4f)]
	public void GunLevelSetsTheDamage (int level, float damage) {
		PlayerPrefs.SetInt ("gunLevel", level);
		var bullets = new Scene ().plane.bullets;
		Assert.Equal (damage, bullets [0].GetComponent<BulletScript> ().damage);
	}
}
