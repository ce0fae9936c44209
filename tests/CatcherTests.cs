/*
 * Exercises the objects that catch the hero: glue and slide walls, the rotating box, the spiral,
 * bubbles and jump pads. Each scene is built with Level and time is advanced with Host. Most cases
 * wait until the catcher becomes the hero's parent, check the hold, then tap the right half of the
 * screen and check the throw's velocity and animation.
 */
using UnityEngine;
using Xunit;

public class CatcherTests {
	/// <summary>
	/// The Animation sits on the child named Hero that Level.Hero attaches, not on the hero object
	/// itself.
	/// </summary>
	static Animation Body(GameObject hero){
		return hero.transform.FindChild("Hero").animation;
	}

	static GameObject Wall(System.Type type, float x){
		// Centred at y 3 with a height of 3.5, the box spans y 1.25 to 4.75 and x 2 to 3, so the
		// hero's jump meets its left face.
		GameObject wall = Level.Add("wall", x, 3f, type);
		(wall.collider as BoxCollider).size = new Vector3(1f, 3.5f, 1f);
		return wall;
	}

	/// <summary>
	/// The hero jumps at once from x 0 toward a wall at x 2.5 whose bottom is at 1.25.
	/// </summary>
	static GameObject JumpAtWall(System.Type type){
		GameObject hero = Level.Run();
		Wall(type, 2.5f);
		// Screen point (600, 240) lies right of the centre x 400, which the controller reads as a
		// jump, and Host.Run then advances 0.4 s for the hero to reach the wall.
		Host.Touch(600f, 240f);
		Host.Run(0.4f);
		return hero;
	}

	[Fact]
	public void GlueWallCatchesAndATapThrowsTheHeroOff(){
		Host.Reset();
		GameObject hero = JumpAtWall(typeof(GlueWall));
		// A catch shows as the wall becoming the hero's parent.
		GameObject wall = hero.transform.parent.gameObject;
		Assert.True(Body(hero).IsPlaying(Animations.wall));
		Assert.True(wall.audio.isPlaying);
		Assert.Equal("glue_wall", wall.audio.clip.name);
		Host.Touch(600f, 240f);
		// Only 0.04 s passes, so gravity has taken little from the throw's upward speed, which is
		// why the y check allows 0.3 below jumpSpeed.
		Host.Run(0.04f);

		Assert.True(hero.transform.parent == null);
		// The throw goes away from the wall, to the left, at 1.2 times the walking speed, compared
		// to three decimals.
		Assert.Equal(-GuyMove.moveSpeed * 1.2f, hero.rigidbody.velocity.x, 3);
		Assert.InRange(hero.rigidbody.velocity.y, GuyJumper.jumpSpeed - 0.3f, GuyJumper.jumpSpeed);
		Assert.True(Body(hero).IsPlaying(Animations.wallJump));
		Assert.Equal(GuyMove.GuyWalkDirection.left, hero.GetComponent<GuyMove>().walkDirection);
	}

	[Fact]
	public void GlueWallSidesAndEdgeBands(){
		Host.Reset();
		// Only the wall's position matters here, since it carries no components. Contacts are
		// tried at x -0.5 and 0.5, either side of its centre, with the offsets left and right at x
		// -0.4 and 0.4.
		GameObject wall = Level.Add("wall", 0f, 0f);
		Vector3 left = Vector3.left * 0.4f, right = Vector3.right * 0.4f;
		// A contact on the left moving right is accepted for both and left and refused for right,
		// while the mirrored contact below is accepted only for right.
		foreach(GlueWall.Direction d in new GlueWall.Direction[] { GlueWall.Direction.both, GlueWall.Direction.left }){
			Assert.True(GlueWall.CheckCollisionDirection(wall, new Vector3(-0.5f, 0f), Vector3.right, left, right, d));
		}
		Assert.False(GlueWall.CheckCollisionDirection(wall, new Vector3(-0.5f, 0f), Vector3.right, left, right, GlueWall.Direction.right));
		Assert.True(GlueWall.CheckCollisionDirection(wall, new Vector3(0.5f, 0f), Vector3.left, left, right, GlueWall.Direction.right));
		Assert.False(GlueWall.CheckCollisionDirection(wall, new Vector3(0.5f, 0f), Vector3.left, left, right, GlueWall.Direction.left));
		// Tilting the approach 25° off horizontal is enough for the contact to be refused even
		// with both sides allowed.
		Vector3 steep = Quaternion.Euler(0f, 0f, 25f) * Vector3.right;
		Assert.False(GlueWall.CheckCollisionDirection(wall, new Vector3(-0.5f, 0f), steep, left, right, GlueWall.Direction.both));
		// Moving the contact toward the centre, x -0.36 is still accepted while -0.3 and, on the
		// other side, 0.3 are refused, so the edge of the accepted band lies between 0.3 and 0.36
		// from the centre.
		Assert.True(GlueWall.CheckCollisionDirection(wall, new Vector3(-0.36f, 0f), Vector3.right, left, right, GlueWall.Direction.both));
		Assert.False(GlueWall.CheckCollisionDirection(wall, new Vector3(-0.3f, 0f), Vector3.right, left, right, GlueWall.Direction.both));
		Assert.False(GlueWall.CheckCollisionDirection(wall, new Vector3(0.3f, 0f), Vector3.left, left, right, GlueWall.Direction.both));
	}

	[Fact]
	public void SlideWallSlidesAndATapThrowsTheHeroOff(){
		Host.Reset();
		GameObject hero = JumpAtWall(typeof(SlideWall));
		// Like the glue wall, the slide wall parents the hero when it catches.
		Assert.NotNull(hero.transform.parent);
		float y = hero.transform.position.y;
		Host.Step();
		// One step after the catch, the velocity equals straight down at slideSpeed, with no
		// sideways part.
		Assert.Equal(Vector3.down * SlideWall.slideSpeed, hero.rigidbody.velocity);
		Assert.True(hero.transform.position.y < y);
		Host.Touch(600f, 240f);
		Host.Run(0.04f);
		Assert.True(hero.transform.parent == null);
		// The tap throws the hero off at the same 1.2 times walking speed as from the glue wall.
		Assert.Equal(-GuyMove.moveSpeed * 1.2f, hero.rigidbody.velocity.x, 3);
		Assert.True(Body(hero).IsPlaying(Animations.wallJump));
	}

	[Fact]
	public void SlideWallPushesAwayAHeroThatSlidesOffItsEnd(){
		Host.Reset();
		GameObject hero = JumpAtWall(typeof(SlideWall));
		// Steps until the hero is released, capped at 100 steps so a hero that never leaves fails
		// the asserts instead of looping forever.
		for(int i = 0; i < 100 && hero.transform.parent != null; i++){
			Host.Step();
		}
		Assert.True(hero.transform.parent == null);
		// Leaving the wall's bottom end gives plain walking speed to the left, without the 1.2
		// factor of a tap.
		Assert.Equal(-GuyMove.moveSpeed, hero.rigidbody.velocity.x, 3);
	}

	[Fact]
	public void RotateBoxCatchesPullsToTheFaceCentreAndThrows(){
		Host.Reset();
		GameObject hero = Level.Run();
		// rotating is set before Awake through Configured, so the box stays still during the
		// catch.
		RotateBox box = Level.Configured<RotateBox>("box", b => b.rotating = false);
		// At (3, 1.5) with size 2 by 3, the box covers x 2 to 4 and y 0 to 3, standing on the
		// floor in the running hero's path.
		box.transform.position = new Vector3(3f, 1.5f, 0f);
		(box.collider as BoxCollider).size = new Vector3(2f, 3f, 1f);
		for(int i = 0; i < 50 && hero.transform.parent == null; i++){
			Host.Step();
		}
		Assert.Same(box.transform, hero.transform.parent);
		Assert.True(Body(hero).IsPlaying(Animations.stuff));
		// The hero's centre at world y 0.5 is 0.5 - 1.5 = -1.0 in the box's frame, so it is below
		// -0.9 right after the catch.
		Assert.True(hero.transform.localPosition.y < -0.9f);
		Host.Run(0.5f);
		// After 0.5 s the hero has been drawn up to about -0.6 in local y.
		Assert.InRange(hero.transform.localPosition.y, -0.65f, -0.55f);
		Host.Touch(600f, 240f);
		Host.Run(0.04f);
		Assert.True(hero.transform.parent == null);
		// The throw's x speed lies to the left, between 2.25 and 2.5 times walking speed, where
		// the 2.25 comes from 2.5 × 0.9.
		Assert.InRange(hero.rigidbody.velocity.x, -2.5f * GuyMove.moveSpeed, -2.5f * GuyMove.moveSpeed * 0.9f);
	}

	[Fact]
	public void RotateBoxStandsThenTurnsExactlyNinetyDegrees(){
		Host.Reset();
		Level.Base();
		RotateBox box = Level.Configured<RotateBox>("box", b => {
			// timeStop 0.5 holds the box still, so after 0.4 s its right axis still points along
			// world right.
			b.timeStop = 0.5f;
			b.rotateSpeed = 1000f;
		});
		Host.Run(0.4f);
		Assert.Equal(Vector3.right, box.transform.rotation * Vector3.right);
		// The large rotateSpeed lets the turn end within this 0.5 s, and the right axis must then
		// point straight up to five decimals, so the turn stops at 90° instead of going past it.
		Host.Run(0.5f);
		Vector3 r = box.transform.rotation * Vector3.right;
		Assert.Equal(0f, r.x, 5);
		Assert.Equal(1f, r.y, 5);
	}

	[Fact]
	public void SpiralCatchesFeetToTheCentreAndLaunchesOutward(){
		Host.Reset();
		GameObject hero = Level.Run();
		// Centred at (3, 3) with radius 1, the spiral lies where the hero's jump from x 0 reaches
		// it.
		GameObject spiral = Level.Add("spiral", 3f, 3f, typeof(Spiral));
		(spiral.collider as SphereCollider).radius = 1f;
		Host.Touch(600f, 240f);
		Host.Run(0.8f);
		Assert.Same(spiral.transform, hero.transform.parent);
		Vector3 toCentre = (spiral.transform.position - hero.transform.position).normalized;
		// The hero's local down axis must point at the spiral's centre within 1°, so the feet face
		// inwards.
		Assert.True(Vector3.Angle(hero.transform.rotation * Vector3.down, toCentre) < 1f);
		Host.Touch(600f, 240f);
		Host.Step();
		// outward is taken one step after the tap, from the hero's position at that moment, and
		// the velocity is read one step later.
		Vector3 outward = (hero.transform.position - spiral.transform.position).normalized;
		Host.Step();
		// About 6 along outward within a total of about 7.5 leaves a sideways part of roughly
		// sqrt(7.5² - 6²) = 4.5.
		Assert.InRange(Vector3.Dot(hero.rigidbody.velocity, outward), 5.8f, 6.3f);
		Assert.InRange(hero.rigidbody.velocity.magnitude, 7.2f, 7.8f);
		Assert.True(Body(hero).IsPlaying(Animations.stuffJump));
	}

	[Fact]
	public void SpiralSpeedIsClampedAndMapped(){
		Host.Reset();
		Level.Base();
		// Each spiral gets its rotationSpeed before its first update, and turned holds the
		// expected signed angle in degrees after 0.5 s.
		float[] speeds = { -0.5f, 2f, 0f };
		float[] turned = { -105f, 160f, 50f };
		Spiral[] spirals = new Spiral[3];
		for(int i = 0; i < 3; i++){
			spirals[i] = Level.Add("spiral", 0f, 10f, typeof(Spiral)).GetComponent<Spiral>();
			spirals[i].rotationSpeed = speeds[i];
		}
		Host.Run(0.5f);
		for(int i = 0; i < 3; i++){
			Vector3 r = spirals[i].transform.rotation * Vector3.right;
			// Vector3.Angle gives 0 to 180, so the sign is taken from r.y and a turn below the x
			// axis counts as negative, as for -105. The expected values stay within ±180 and are
			// compared to one decimal.
			Assert.Equal(turned[i], Vector3.Angle(Vector3.right, r) * (r.y < 0f ? -1f : 1f), 1);
		}
	}

	static GameObject Bubble(bool clickable){
		// Centred at (3, 1.5) and turned 60°, the bubble lies in the running hero's path, and its
		// trigger sphere of radius 1 catches without blocking.
		GameObject bubble = Level.Add("bubble", 3f, 1.5f);
		bubble.transform.rotation = Quaternion.Euler(0f, 0f, 60f);
		bubble.AddComponent<SphereCollider>().radius = 1f;
		bubble.collider.isTrigger = true;
		bubble.AddComponent<GoZone>().clickable = clickable;
		return bubble;
	}

	[Fact]
	public void BubbleCatchesPullsAndThrowsTheHeroSpinning(){
		Host.Reset();
		GameObject hero = Level.Full();
		GameObject bubble = Bubble(false);
		// Steps until the bubble parents the hero, at most 50 times.
		for(int i = 0; i < 50 && hero.transform.parent == null; i++){
			Host.Step();
		}
		Assert.Same(bubble.transform, hero.transform.parent);
		Assert.True(GameObject.Find("ShooterRed(Clone)").GetComponent<ParticleSystem>().isPlaying);
		float distance = (bubble.transform.position - hero.transform.position).magnitude;
		Host.Run(0.5f);
		// Within 0.5 s the hero is drawn closer to the bubble's centre.
		Assert.True((bubble.transform.position - hero.transform.position).magnitude < distance);
		Host.Run(0.1f);
		Assert.True(hero.transform.parent == null);
		// The release, between 0.5 and 0.6 s, sends the hero within 5° of the bubble's right axis,
		// which points 60° above horizontal.
		Assert.True(Vector3.Angle(bubble.transform.rotation * Vector3.right, hero.rigidbody.velocity) < 5f);
		Assert.True(Body(hero).IsPlaying(Animations.bubbleShot));
		Assert.True(hero.GetComponent<GuyBubleRotate>().enabled);
		// Two seconds later walking is back on and the spin is off.
		Host.Run(2f);
		Assert.True(hero.GetComponent<GuyMove>().enabled);
		Assert.False(hero.GetComponent<GuyBubleRotate>().enabled);
	}

	[Fact]
	public void ClickableBubbleWaitsForATapAndCatchesNoDeadHero(){
		Host.Reset();
		GameObject hero = Level.Full();
		GameObject bubble = Bubble(true);
		// A clickable bubble still catches, and 1.5 s later it is still holding the hero because
		// no tap came.
		Host.Run(1.5f);
		Assert.Same(bubble.transform, hero.transform.parent);
		Host.Touch(600f, 240f);
		Host.Run(0.06f);
		Assert.True(hero.transform.parent == null);

		// After Die and a step, the hero is placed inside a new clickable bubble at the same spot,
		// and a dead hero must stay unparented.
		hero.GetComponent<GuyHit>().Die();
		Host.Step();
		hero.transform.position = Bubble(true).transform.position;
		Host.Run(0.1f);
		Assert.True(hero.transform.parent == null);
	}

	[Fact]
	public void VerticalPadThrowsUpByTheWalkDirection(){
		Host.Reset();
		Level.Base();
		Level.Floor(0f, -0.5f, 40f);
		// The pad, 2 by 0.2 at (3, 0.1), spans x 2 to 4 and y 0 to 0.2, right below the hero
		// dropped at (2, 1).
		GameObject pad = Level.Add("pad", 3f, 0.1f, typeof(Animation), typeof(Jumper));
		(pad.collider as BoxCollider).size = new Vector3(2f, 0.2f, 1f);
		GameObject hero = Level.Hero(2f, 1f);
		// Steps until the vertical speed passes 10, at most 30 times.
		for(int i = 0; i < 30 && hero.rigidbody.velocity.y < 10f; i++){
			Host.Step();
		}
		// With the hero walking right, the x speed matches horizontalSpeedV and the y speed lies
		// within 0.3 below jumpSpeed.
		Assert.Equal(Jumper.horizontalSpeedV, hero.rigidbody.velocity.x, 3);
		Assert.InRange(hero.rigidbody.velocity.y, Jumper.jumpSpeed - 0.3f, Jumper.jumpSpeed);
		Assert.True(Body(hero).IsPlaying(Animations.jump));
		Assert.True(pad.animation.isPlaying);
	}

	[Fact]
	public void HorizontalPadThrowsBackAndSkipsAParentedHero(){
		Host.Reset();
		GameObject hero = Level.Run();
		// direction must be set before Awake, which Configured arranges by adding the component to
		// an inactive object.
		Jumper pad = Level.Configured<Jumper>("pad", j => j.direction = Jumper.Direction.horizontal);
		pad.gameObject.AddComponent<Animation>();
		pad.transform.position = new Vector3(3f, 1f, 0f);
		pad.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
		(pad.collider as BoxCollider).size = new Vector3(0.2f, 2f, 1f);
		// Steps until the hero's x speed turns negative, at most 50 times.
		for(int i = 0; i < 50 && hero.rigidbody.velocity.x >= 0f; i++){
			Host.Step();
		}
		Assert.Equal(-Jumper.horizontalSpeedH, hero.rigidbody.velocity.x, 3);
		// The throw back goes left at horizontalSpeedH with an upward speed just under 1.63.
		Assert.InRange(hero.rigidbody.velocity.y, 1.63f - 0.3f, 1.63f);

		Host.Run(1f);
		hero.transform.position = new Vector3(1f, 0.5f, 0f);
		// The parent setter keeps the world position (1, 0.5), and walking right is then forced so
		// the hero heads for the pad while parented.
		hero.transform.parent = Level.Add("ride", 0f, 0f).transform;
		hero.GetComponent<GuyMove>().WalkDirection(1f);
		Host.Run(0.6f);
		// A parented hero must not be thrown back, so its x speed stays above -1.
		Assert.True(hero.rigidbody.velocity.x > -1f);
	}
}
