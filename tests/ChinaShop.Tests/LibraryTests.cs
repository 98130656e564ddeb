// Jobs 22-26: sound and music, camera helpers, image effects, mesh combining and debug tools, on the levels the start builds.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Checks audio, camera, image-effect, mesh-combining and debug behaviour in running levels. It
/// steps time with Host.Run and Host.Frame, then reads Host.Log sound lines, transforms, materials
/// and shader globals. Some helpers are built by hand: Obj makes a placed GameObject, Add&lt;T&gt;
/// attaches a component as a scene would, and Near compares vectors within a tolerance.
/// ShaderGlobal reads the Shader type's private static globals dictionary through reflection. The
/// debug half of Job26 runs with Scenes.debug set and puts it back in a finally block.
/// </summary>
public class LibraryTests
{
	/// <summary>
	/// Each played sound leaves one log line, "sound: " plus the clip name. Counts cover the whole
	/// log, so the checks compare running totals.
	/// </summary>
	static int Sounds(string clip) { return Host.Log.Count(l => l == "sound: " + clip); }

	static T Add<T>(GameObject go) where T : Component { return (T)go.AddComponent(typeof(T)); }

	static GameObject Obj(string name, Vector3 at)
	{
		GameObject go = new GameObject(name);
		go.transform.position = at;
		return go;
	}

	static void Near(Vector3 want, Vector3 got, float tolerance = 0.01f)
	{
		// Passes when the vectors are closer than the tolerance, 0.01 by default; the message
		// names both.
		Assert.True((want - got).magnitude < tolerance, "want " + want + " got " + got);
	}

	static object ShaderGlobal(string name)
	{
		// Returns null for a name never set; unboxing that into Color or Vector4 throws, which
		// fails the test.
		var globals = (Dictionary<string, object>)typeof(Shader).GetField("globals", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		object v;
		return globals.TryGetValue(name, out v) ? v : null;
	}

	[Fact]
	public void Job22_SoundAndMusic()
	{
		World.ToTitleAsGuest();
		// The title song plays until Play fades it. The volume is part way down at 0.3 s, and at
		// 0.9 s the music has stopped with the volume reset to 1.
		AudioSource music = MusicManager.instance.audioC;
		Assert.True(music.isPlaying);
		Assert.Equal("Title Song", music.clip.name);
		World.Click("Play (Title)");
		Assert.Equal(1, Sounds("Title Play Gong"));
		// Either of the two button variants may play, so their sum is checked.
		Assert.Equal(1, Sounds("Title Button 1") + Sounds("Title Button 2"));
		Host.Run(0.3f);
		Assert.True(music.isPlaying && music.volume < 0.8f && music.volume > 0.3f);   // fading out
		Host.Run(0.6f);
		Assert.False(music.isPlaying);
		Assert.Equal(1f, music.volume);
		World.Click("Continue (Summary)");
		World.Until(() => Application.loadedLevel == (int)Levels.GameUpgrade);
		// 2.5 s into the store nothing has played; within the next second the store song plays
		// once.
		Host.Run(2.5f);
		Assert.Equal(0, Sounds("Store Song"));
		World.Until(() => Sounds("Store Song") == 1, 1);   // after its 3 s delay
		World.Click("OK");
		World.Click("Insurance-1");
		Assert.Equal(1, Sounds("Choir Ahh 1") + Sounds("Choir Ahh 2"));

		World.ToShopDay();
		// footsteps: soft steps are silent, hard ones play within the event's limit (2 at once)
		GameObject foot = ((Component)Minotaur.instance.GetComponentInChildren(typeof(FootStepSoundTrigger))).gameObject;
		GameObject floor = Host.FindObject("Floor");
		// A landing at -0.5 is soft and silent. Three hard landings on consecutive frames play
		// only two, the event's limit at once. After a gap of one second a fourth plays, making
		// three.
		Host.Collide(foot, floor, new Vector3(0, -0.5f, 0));
		Host.Frame();
		Assert.Equal(0, Sounds("Footstep"));
		for (int i = 0; i < 3; i++)
		{
			Host.Collide(foot, floor, new Vector3(0, -3, 0));
			Host.Frame();
		}
		Assert.Equal(2, Sounds("Footstep"));
		Host.Run(1);
		Host.Collide(foot, floor, new Vector3(0, -3, 0));
		Host.Frame();
		Assert.Equal(3, Sounds("Footstep"));
		// customers of every kind speak with the Horsotaur voices
		World.Until(() => Sounds("Horsotaur Order") > 0, 60);
		Assert.True(Sounds("Door Jingle") > 0);
		Assert.False(World.Logged("unknown event"));
		// a glass item breaks with the glass sound
		SetSoundMaterial glass = Object.FindObjectsOfType(typeof(SetSoundMaterial)).Cast<SetSoundMaterial>().First(s => s.type == SoundMaterial.Glass);
		Host.Collide(glass.gameObject, Host.FindObject("Back Wall"), new Vector3(0, 0, 10));
		Host.Frame();
		Assert.Equal(1, Sounds("Break Glass"));
		Assert.Equal(1, Sounds("Mino Sad"));
		Assert.Equal(0, Sounds("Break China"));
	}

	[Fact]
	public void Job23_CameraHelpers()
	{
		World.ToTitleAsGuest();
		Transform gradient = Host.FindObject("Title Gradient").transform;
		// After two seconds the title gradient has moved off 0 but stays within 5 of it.
		Host.Run(2);
		Assert.NotEqual(0f, gradient.position.y);
		Assert.True(Mathf.Abs(gradient.position.y) <= 5f);

		World.ToShopDay();
		Host.Run(0.5f);
		// the main camera takes the gameplay view, calm: 60 degrees
		Camera cam = Camera.main;
		// Half a second into the day, the main camera sits at the gameplay view's position with a
		// 60 degree field of view, checked to two decimals.
		Transform view = Host.FindObject("Gameplay Camera").transform;
		Near(view.position, cam.transform.position);
		Assert.Equal(60f, cam.fieldOfView, 2);
		// the minotaur's ragdoll mimics the animation rig bone by bone
		MimicPose pose = Minotaur.instance.muscles.pose;
		Assert.Equal(8, pose.pieces.Length);
		MimicPiece head = pose.pieces.First(p => p.name == "Head");
		Assert.Equal("Head", head.target.name);
		// Turning the animation bone 30 degrees about y gives the joint a target rotation of 330,
		// that is -30. Halving the pose strength leaves a position spring of 200.
		head.target.localRotation = Quaternion.Euler(0, 30, 0);
		Host.Run(0.04f);
		ConfigurableJoint joint = (ConfigurableJoint)head.GetComponent(typeof(ConfigurableJoint));
		Assert.Equal(330f, joint.targetRotation.eulerAngles.y, 1);
		pose.SetStrength(0.5f);
		Assert.Equal(200f, joint.slerpDrive.positionSpring, 1);

		// helpers attached as a scene would carry them
		Transform target = Obj("Target", new Vector3(2, 0, 3)).transform;
		SmoothFollow follow = Add<SmoothFollow>(Obj("Follower", new Vector3(0, 0, 0)));
		follow.target = target;
		SmoothLookAt look = Add<SmoothLookAt>(Obj("Looker", new Vector3(-4, 1, 0)));
		look.target = target;
		// With smoothing off the looker turns straight at the target, so its forward can be
		// compared directly.
		look.smooth = false;
		Orbiter orbiter = Add<Orbiter>(Obj("Pivot", new Vector3(0, 0, 3)));
		Transform moon = Obj("Moon", new Vector3(2, 0, 3)).transform;
		orbiter.target = moon;
		MimicTransform mimic = Add<MimicTransform>(Obj("Mimic", Vector3.zero));
		mimic.mimicTransform = target;
		mimic.mimicPosition = false;
		mimic.mimicPositionX = mimic.mimicPositionZ = true;   // y keeps its own value: the offset once, not once a frame
		mimic.localPositionOffset = new Vector3(0, 1, 0);
		MimicTransformLagged lagged = Add<MimicTransformLagged>(Obj("Lagged", Vector3.zero));
		lagged.mimicTransform = target;
		SimpleMovement walker = Add<SimpleMovement>(Obj("Walker", Vector3.zero));
		walker.speed = 2;
		// One frame lets the helpers start. Right is then held for one second, so the walker at
		// speed 2 ends near x = 2.
		Host.Frame();
		Host.Hold("right");
		Host.Run(1);
		Host.Release("right");
		Host.Frame();
		// The follower keeps 10 behind the target on the ground plane while its height is still
		// climbing.
		Vector3 flat = follow.transform.position - target.position;
		Near(new Vector3(0, 0, -10), new Vector3(flat.x, 0, flat.z));
		Assert.True(follow.transform.position.y > 0 && follow.transform.position.y < 5);   // climbing to height 5
		Near((target.position - look.transform.position).normalized, look.transform.forward);
		// The moon never moves. The pivot orbits it at the starting distance of 2 and has passed z
		// = 3.2.
		Assert.Equal(new Vector3(2, 0, 3), moon.position);
		Assert.Equal(2f, (moon.position - orbiter.transform.position).magnitude, 2);
		Assert.True(orbiter.transform.position.z > 3 + 0.2f);   // about 10 degrees a second around the moon's up
		Near(target.position + new Vector3(0, 1, 0), mimic.transform.position);
		// The lagged copy is part way: more than 0.5 from the origin and more than 0.5 short of
		// the target. With both speeds set to 100, one frame brings it onto the target.
		float lag = lagged.transform.position.magnitude;
		Assert.True(lag > 0.5f && lag < target.position.magnitude - 0.5f);
		lagged.SetSpeeds(100f, 100f);
		Host.Frame();
		Near(target.position, lagged.transform.position);
		Assert.InRange(walker.transform.position.x, 1.8f, 2.2f);
		// a customer's balloon faces the camera
		World.Until(() => Object.FindObjectOfType(typeof(CustomerBalloon)) != null, 60);
		Host.Frame();
		Near(cam.transform.forward, ((Component)Object.FindObjectOfType(typeof(CustomerBalloon))).transform.forward);
		// the stomp's distortion wave grows, fades its bump and ends after its life
		GameObject wave = (GameObject)Object.Instantiate(((ListMoves)Object.FindObjectOfType(typeof(ListMoves))).prefabSeismicStomp.stompParticles);
		// Half a second in, the wave's scale is between 3 and 4 and its bump between 4 and 6. By
		// 1.1 s it has been destroyed, which Unity's == null reports.
		Host.Run(0.5f);
		Assert.InRange(wave.transform.localScale.x, 3f, 4f);
		Assert.InRange(wave.renderer.material.GetFloat("_BumpAmt"), 4f, 6f);
		Host.Run(0.6f);
		Assert.True(wave == null);
	}

	[Fact]
	public void Job24_ImageEffects()
	{
		World.ToShopDay();
		Host.Run(0.1f);
		PostProcessing post = (PostProcessing)Camera.main.GetComponent(typeof(PostProcessing));
		Camera shader = Host.FindObject("ShaderCamera").camera;
		// The glow camera is disabled and has a 1000-wide target, cleared to transparent black.
		Assert.False(shader.enabled);
		Assert.Equal(new Color(0, 0, 0, 0), shader.backgroundColor);
		Assert.Equal(1000, shader.targetTexture.width);   // the glow pass
		Assert.Equal(post.glowOptions.color, (Color)ShaderGlobal("_Glow_Color"));
		Assert.Equal(250, ((Texture)ShaderGlobal("__RenderTex")).width);   // blurred at a quarter size

		// Four more effects are switched on, with a ramp for the x-ray pass; their shader values
		// are checked after the next frame.
		post.edgeDetectionEffect = post.depthOfFieldEffect = post.renderDepthMap = post.xrayEffect = true;
		post.xrayOptions.ramp = new Texture2D(4, 1);
		// a camera that outputs to a texture: sized to the camera when it wakes
		GameObject second = Obj("Output Camera", Vector3.zero);
		// The camera is built inactive so OutputToRenderTexture can be added and given its texture
		// before it wakes. On SetActive the texture's height of 64 becomes 750, while its width of
		// 1000 already matched.
		second.SetActive(false);
		Add<Camera>(second);
		RenderTexture output = new RenderTexture(1000, 64, 0);   // one side already right
		Add<OutputToRenderTexture>(second).output = output;
		second.SetActive(true);
		Assert.Equal(1000, output.width);
		Assert.Equal(750, output.height);
		Host.Frame();
		Assert.Same(post.xrayOptions.ramp, ShaderGlobal("_XRay_RampTex"));
		// After one frame with the effects on, the depth texture is 1000 by 750, and the focal
		// parameters, edge settings and normals buffer take the values below.
		Assert.Equal(new Vector4(1000, 750, 0, 0), (Vector4)ShaderGlobal("_GlobalDepthTextureSize"));
		Assert.Equal(new Vector4(10, 0.1f, 5, 0.2f), (Vector4)ShaderGlobal("_FocalParams"));
		Material edge = PostProcessingHelper.GetMaterial(Shader.Find("Hidden/Edge Detection Composite"));
		Assert.Equal(post.edgeDetectionOptions.color, edge.GetColor("_Edge_Color"));
		Assert.Equal(new Vector4(0.1f, 0.2f, 0.1f, 0.2f), edge.GetVector("_Edge_Settings"));
		Assert.Equal(16, ((RenderTexture)edge.GetTexture("_NormalsTexture")).depth);
		Material dof = PostProcessingHelper.GetMaterial(Shader.Find("Hidden/DOF Composite"));
		// Depth of field uses two distinct blur textures and a full-width depth texture.
		Assert.NotSame(dof.GetTexture("_BlurTex1"), dof.GetTexture("_BlurTex2"));
		Assert.Equal(1000, dof.GetTexture("_DepthTex").width);
	}

	[Fact]
	public void Job25_MeshCombining()
	{
		World.ToShopDay();
		GameObject body = Obj("Skinned Body", new Vector3(0, 0, 5));
		SkinnedMeshRenderer[] parts = new SkinnedMeshRenderer[2];
		// Part i gets i + 1 bones and three vertices at x = i. Part 0's weights use index 1 and
		// part 1's use index 0, and the parent body stands at z = 5.
		for (int i = 0; i < 2; i++)
		{
			GameObject part = Obj("Part " + i, Vector3.zero);
			part.transform.parent = body.transform;
			parts[i] = Add<SkinnedMeshRenderer>(part);
			Mesh m = new Mesh();
			m.vertices = new Vector3[] { new Vector3(i, 0, 0), new Vector3(i, 1, 0), new Vector3(i, 0, 1) };
			m.triangles = new int[] { 0, 1, 2 };
			BoneWeight w = new BoneWeight();
			w.boneIndex0 = i == 0 ? 1 : 0;
			w.weight0 = 1;
			m.boneWeights = new BoneWeight[] { w, w, w };
			m.bindposes = Enumerable.Repeat(Matrix4x4.identity, i + 1).ToArray();
			parts[i].sharedMesh = m;
			parts[i].bones = new Transform[i + 1];
			for (int b = 0; b <= i; b++)
				parts[i].bones[b] = Obj("Bone " + i + b, Vector3.zero).transform;
		}
		// The expected bone list is part 0's bones followed by part 1's.
		Transform[] bones = parts[0].bones.Concat(parts[1].bones).ToArray();
		Add<CombineSkinnedMeshes>(body);
		Host.Frame();
		// The merged mesh lands on the first part's renderer: six vertices, with part 1's second
		// vertex at index 4 and part 1's triangle offset by 3.
		Mesh merged = parts[0].sharedMesh;
		Assert.Equal(6, merged.vertexCount);
		Assert.Equal(new Vector3(1, 1, 0), merged.vertices[4]);
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, merged.triangles);
		Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, merged.boneWeights.Select(w => w.boneIndex0).ToArray());   // the second part's bone 0 is now 1
		Assert.Equal(bones, parts[0].bones);
		Assert.Equal(new[] { 0f, 5f, 5f }, merged.bindposes.Select(b => b.m23));   // the added bindposes moved by the root
		// The second part is destroyed after merging, and the kept renderer uses two-bone
		// skinning.
		Assert.True(parts[1] == null);
		Assert.Equal(SkinQuality.Bone2, parts[0].quality);
	}

	[Fact]
	public void Job26_DebugTools()
	{
		World.ToShopDay();
		Add<DebugScreenSize>(Host.FindObject("Debug"));
		Add<DebugComboDisplay>(Host.FindObject("Debug"));
		Host.Run(1);   // the shelves are stocked
		Assert.True(ItemManager.instance.CountPurchasable() > 0);
		int moves = Minotaur.instance.GetComponents(typeof(BaseMove)).Length;
		// Without debug mode, the m, y and o keys change nothing: no new moves, no break, no day
		// summary, no debug panels and no dart tool.
		foreach (string key in new[] { "m", "y", "o" })
		{
			Host.Press(key);
			Host.Frame();
		}
		Host.Run(1);
		Assert.Equal(moves, Minotaur.instance.GetComponents(typeof(BaseMove)).Length);
		Assert.Equal(0, RecordKeeper.instance.Get("Items Broken").GetValue());
		Assert.False(World.Shows("Alive:") || World.Shows("Item Manager") || World.Shows("Strength:"));
		Assert.Null(Object.FindObjectOfType(typeof(GUIDaySummary)));
		Assert.True(World.Shows("1000 x 750") && World.Shows("Sale"));   // these two always show
		Assert.Null(Host.Find<DartDebug>());

		Scenes.debug = true;   // the start's --debug
		// finally puts debug mode back even when an assertion fails, so later tests run without
		// it.
		try { DebugOn(); }
		finally { Scenes.debug = false; }
	}

	static void DebugOn()
	{
		World.ToShopDay();
		Host.Run(1);
		Assert.True(World.Shows("Alive: 1.00") && World.Shows("Breakables: "), Host.ScreenText());
		Host.Press("t");   // stun: he weakens until g
		Host.Run(3);
		Host.Press("g");
		Host.Frame();
		// Three seconds stunned brings alive to between 0.85 and 0.95, and after g it holds that
		// value for a further second.
		float alive = Minotaur.instance.alive;
		Assert.InRange(alive, 0.85f, 0.95f);
		Host.Run(1);
		Assert.Equal(alive, Minotaur.instance.alive);
		Host.Type("Strength", "3");   // the stats panel sets a stat level
		Host.Frame();
		Assert.Equal(3, Game.instance.state.upgrades.strength);
		Host.Press("m");
		Host.Frame();
		// m brings the move components to 10, and y breaks one item, which shows its money popup.
		Assert.Equal(10, Minotaur.instance.GetComponents(typeof(BaseMove)).Length);
		Host.Press("y");
		Host.Frame();
		Assert.Equal(1, RecordKeeper.instance.Get("Items Broken").GetValue());
		World.Until(() => World.Shows("TextMesh \"-$"), 1);   // the break's money popup

		// a right click on the floor: a dart flies at the point hit; at empty space: none
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(100, 100, 0));
		// The point where the ray reaches y = 0.05, at distance t = (origin.y - 0.05) /
		// -direction.y. With an origin y of 10 and a direction y of -0.5, t = 19.9 and the point's
		// y is 10 - 9.95 = 0.05.
		Vector3 floor = ray.GetPoint((ray.origin.y - 0.05f) / -ray.direction.y);
		Host.MouseAt(100, 100);
		Host.Press("mouse 1");
		Host.Frame();
		Dart dart = Host.Find<Dart>();
		// The dart faces the clicked floor point at once; one frame later its velocity runs along
		// that facing.
		Near((floor - dart.transform.position).normalized, dart.transform.forward);
		Host.Frame();
		Near(dart.transform.forward, dart.rigidbody.velocity.normalized);
		// A click at 500, 749 hits nothing, so no second dart appears.
		Host.MouseAt(500, 749);
		Host.Press("mouse 1");
		Host.Frame();
		Assert.Single(Object.FindObjectsOfType(typeof(Dart)));
		// o ends the day; the day summary must come up within 10.
		Host.Press("o");
		World.Until(() => Object.FindObjectOfType(typeof(GUIDaySummary)) != null, 10);
	}
}
