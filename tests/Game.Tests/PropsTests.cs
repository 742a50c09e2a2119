/*
 * Builds single props in code inside a running level and drives them with trigger and collision
 * messages, checking what they do to ladders, fans, the elevator, the plank, the rope and the
 * heroes. Prop adds a component to an inactive object so the test can fill in its fields, and Wake
 * then activates it and runs a frame. Each switch gets an Animator and a first child with a
 * Collider2D. Child returns that child so messages can be aimed at it. Blows takes the fan's child
 * collider being enabled to mean the fan is running.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Props laid out in level "_1": switches, ladders, fans, the elevator, the plank and the rope.
/// </summary>
public class PropsTests : GameTest
{
    /// <summary>
    /// The two heroes of the loaded level, used as the bodies that press switches and ride props.
    /// </summary>
    private readonly PlayerBase red;
    private readonly PlayerBase blue;

    public PropsTests()
    {
        GameUI gameUI = Level();
        red = gameUI.playerRed;
        blue = gameUI.playerBlue;
    }

    /// <summary>
    /// Laid out inactive, so that its fields are set before it wakes, as a scene's are.
    /// </summary>
    private static T Prop<T>(string name, Transform parent = null, string tag = "Untagged") where T : Component
    {
        GameObject prop = Scenes.Add(name, parent, tag);
        // While the object is inactive, AddComponent does not run Awake; that waits until Wake
        // activates it.
        prop.SetActive(false);
        return prop.AddComponent<T>();
    }

    private static T Wake<T>(T prop) where T : Component
    {
        prop.gameObject.SetActive(true);
        // The frame lets Start run as well as Awake before the caller checks anything.
        Scenes.Frames(1);
        return prop;
    }

    private static PropsLadder Ladder()
    {
        PropsLadder ladder = Prop<PropsLadder>("Ladder");
        ladder.startPos = Scenes.Add("Start", ladder.transform).transform;
        ladder.endPos = Scenes.Add("End", ladder.transform).transform;
        // End sits 4 units above Start, so the step travels from y 0 to y 4.
        ladder.endPos.position = new Vector2(0, 4);
        ladder.curObj = Scenes.Add("Step", ladder.transform, "Ladder").transform;
        // With smooth 2 the step is at y 0.2 after one frame and settles at 4, as
        // LadderMovesToItsEndAndBack expects.
        ladder.smooth = 2;
        return Wake(ladder);
    }

    private static PropsAirFan Fan(PropsAirFan.AirFanDirect fanDirect, bool show)
    {
        PropsAirFan fan = Prop<PropsAirFan>("Fan");
        fan.gameObject.AddComponent<Animator>();
        // This Wind child is the collider that Blows reads.
        Scenes.Add("Wind", fan.transform).AddComponent<Collider2D>();
        fan.curType = PropsType.AIR_FUN;
        fan.fanDirect = fanDirect;
        fan.curForce = 10;
        // With show false the fan wakes with its wind off.
        fan.StartToShow = show;
        return Wake(fan);
    }

    private static T Switch<T>(PropOpenBase.PropsOpenType openType) where T : PropOpenBase
    {
        T open = Prop<T>("Switch");
        open.gameObject.AddComponent<Animator>();
        Scenes.Add("Trigger", open.transform).AddComponent<Collider2D>();
        open.openType = openType;
        // Returned still inactive, so the caller can link the target prop before waking it.
        return open;
    }

    private static GameObject Child(Component component)
    {
        return component.transform.GetChild(0).gameObject;
    }

    private static bool Blows(PropsAirFan fan)
    {
        return Child(fan).GetComponent<Collider2D>().enabled;
    }

    [Fact]
    public void PressurePlateIsOnWhileABodyIsOn()
    {
        PropsLadder ladder = Ladder();
        PropsOpen1 plate = Switch<PropsOpen1>(PropOpenBase.PropsOpenType.LADDER);
        plate.propsLadder = ladder;
        // Wakes the plate and takes its Trigger child, the collider that bodies enter.
        GameObject trigger = Child(Wake(plate));
        Enter(red, trigger);
        Assert.True(ladder.open);
        Assert.True(IsPlaying(plate, "Show"));
        // The plate stays on until the last body leaves: with both heroes on, red leaving keeps
        // the ladder open, and only blue leaving closes it and plays Hide.
        Enter(blue, trigger);
        Scenes.Trigger(red, "OnTriggerExit2D", trigger);
        Assert.True(ladder.open);
        Scenes.Trigger(blue, "OnTriggerExit2D", trigger);
        Assert.False(ladder.open);
        Assert.True(IsPlaying(plate, "Hide"));

        // A box counts as a body too; its OnTriggerStay2D keeps the plate on after red steps off,
        // and its exit closes the ladder.
        PropsBox box = Wake(Prop<PropsBox>("Box"));
        Scenes.Trigger(box, "OnTriggerEnter2D", trigger);
        Assert.True(ladder.open);
        Enter(red, trigger);
        Scenes.Trigger(red, "OnTriggerExit2D", trigger);
        Scenes.Trigger(box, "OnTriggerStay2D", trigger);
        Assert.True(ladder.open);
        Scenes.Trigger(box, "OnTriggerExit2D", trigger);
        Assert.False(ladder.open);

        // The revive panel keeps a hero out of its door, not off the plate.
        Object.FindObjectOfType<GameUI>().Revive.SetActive(true);
        Enter(red, trigger);
        Assert.True(ladder.open);
        Scenes.Trigger(red, "OnTriggerExit2D", trigger);
        Enter(blue, trigger);
        Assert.True(ladder.open);
    }

    [Fact]
    public void ToggleSwitchFlipsOnEachTouch()
    {
        // Both fans are built running, yet after the toggle wakes, the fan in propsAirFans is off.
        PropsAirFan inArray = Fan(PropsAirFan.AirFanDirect.UP, true);
        PropsAirFan single = Fan(PropsAirFan.AirFanDirect.UP, true);
        PropsOpen2 toggle = Switch<PropsOpen2>(PropOpenBase.PropsOpenType.AIR_FUN);
        toggle.propsAirFans = new[] { inArray };
        toggle.propsAirFan = single;
        GameObject trigger = Child(Wake(toggle));
        Assert.False(Blows(inArray));
        // Each touch flips the state: the first turns the listed fan on and plays Show, the second
        // turns it off again, while the single fan still blows.
        Enter(red, trigger);
        Assert.True(Blows(inArray));
        Assert.True(IsPlaying(toggle, "Show"));
        Enter(red, trigger);
        Assert.False(Blows(inArray));
        Assert.True(Blows(single));

        PropsLadder ladder = Ladder();
        PropsOpen2 ladderToggle = Switch<PropsOpen2>(PropOpenBase.PropsOpenType.LADDER);
        ladderToggle.propsLadder = ladder;
        // startToShow opens the ladder as soon as the toggle wakes, so the first touch closes it.
        ladderToggle.startToShow = true;
        trigger = Child(Wake(ladderToggle));
        Assert.True(ladder.open);
        Enter(blue, trigger);
        Assert.False(ladder.open);
        Enter(blue, trigger);
        Assert.True(ladder.open);
    }

    [Fact]
    public void TimedSwitchCountsDownOnlyWhenItShould()
    {
        PropsLadder ladder = Ladder();
        PropsOpen3 timed = Switch<PropsOpen3>(PropOpenBase.PropsOpenType.LADDER);
        timed.propsLadder = ladder;
        // With isCountDown the switch stays on for a while after the body leaves: 99 frames later
        // the ladder is still open, and two frames after that it has closed.
        timed.isCountDown = true;
        GameObject pad = Child(Wake(timed));
        Scenes.Contact(red, "OnCollisionStay2D", pad, new Vector2(-2, 0));
        Assert.True(ladder.open);
        Scenes.Contact(red, "OnCollisionExit2D", pad);
        Scenes.Frames(99);
        Assert.True(ladder.open);
        Scenes.Frames(2);
        Assert.False(ladder.open);

        // Without countdown the switch stays on after the contact ends, still open 120 frames
        // later.
        timed.isCountDown = false;
        Scenes.Contact(red, "OnCollisionStay2D", pad, new Vector2(-2, 0));
        Scenes.Contact(red, "OnCollisionExit2D", pad);
        Scenes.Frames(120);
        Assert.True(ladder.open);

        // A fan built with its wind off is turned on by contact from the other side, with normal
        // (2, 0), and is off again 101 frames after blue leaves.
        PropsAirFan fan = Fan(PropsAirFan.AirFanDirect.UP, false);
        Assert.False(Blows(fan));
        PropsOpen3 fanSwitch = Switch<PropsOpen3>(PropOpenBase.PropsOpenType.AIR_FUN);
        fanSwitch.propsAirFan = fan;
        fanSwitch.isCountDown = true;
        pad = Child(Wake(fanSwitch));
        Scenes.Contact(blue, "OnCollisionStay2D", pad, new Vector2(2, 0));
        Assert.True(Blows(fan));
        Scenes.Contact(blue, "OnCollisionExit2D", pad);
        Scenes.Frames(101);
        Assert.False(Blows(fan));
    }

    [Fact]
    public void LadderMovesToItsEndAndBack()
    {
        PropsLadder ladder = Ladder();
        // OnEventCallBack(true) sends the step toward endPos and false sends it back toward
        // startPos.
        ladder.OnEventCallBack(true);
        Scenes.Frames(1);
        Assert.Equal(new Vector3(0, 0.2f, 0), ladder.curObj.position);
        Scenes.Frames(30);
        // Thirty more frames leave the step at exactly 4, so it stops on the end without passing
        // it.
        Assert.Equal(new Vector3(0, 4, 0), ladder.curObj.position);
        ladder.OnEventCallBack(false);
        Scenes.Frames(30);
        Assert.Equal(Vector3.zero, ladder.curObj.position);
    }

    [Fact]
    public void FanPushesItsWayUntilSwitchedOff()
    {
        PropsAirFan right = Fan(PropsAirFan.AirFanDirect.RIGHT, true);
        Scenes.Trigger(red, "OnTriggerStay2D", Child(right));
        // A fan blowing right sets red's x velocity to 1 and blocks moving left, so a Move(false)
        // call leaves the velocity at 1; leaving the wind restores canMoveLeft.
        Assert.Equal(1f, red.rigidbody2.velocity.x, 4);
        Assert.False(red.canMoveLeft);
        red.Move(false);
        Assert.Equal(1f, red.rigidbody2.velocity.x, 4);
        Scenes.Trigger(red, "OnTriggerExit2D", Child(right));
        Assert.True(red.canMoveLeft);

        PropsAirFan up = Fan(PropsAirFan.AirFanDirect.UP, true);
        Scenes.Trigger(blue, "OnTriggerStay2D", Child(up));
        Assert.Equal(1f, blue.rigidbody2.velocity.y, 4);
        // After OnEventCallBack(false) the next stay still leaves the vertical velocity at 1, and
        // OnEventCallBack(true) enables the wind collider again.
        up.OnEventCallBack(false);
        Scenes.Trigger(blue, "OnTriggerStay2D", Child(up));
        Assert.Equal(1f, blue.rigidbody2.velocity.y, 4);
        up.OnEventCallBack(true);
        Assert.True(Blows(up));
    }

    [Fact]
    public void ElevatorMovesItsRiderBetweenItsEnds()
    {
        Obi obi = Prop<Obi>("Obi");
        ObiItem left = Scenes.Add("Left", obi.transform, "ElevatorLeft").AddComponent<ObiItem>();
        ObiItem right = Scenes.Add("Right", obi.transform, "ElevatorRight").AddComponent<ObiItem>();
        // The two ObiItem children carry the ElevatorLeft and ElevatorRight tags, and only the
        // right one is set to PORTAIT.
        right.curDirect = ObiItem.ObiDirect.PORTAIT;
        foreach (ObiItem item in new[] { left, right })
        {
            item.smooth = 2;
            item.maxValue = 4;
        }
        Wake(obi);
        float x = red.transform.position.x;
        // Red lands on the left item. Five frames raise its curValue to 1, move the left item to x
        // -1 and red with it by the same amount, and drop the right item to y -1.
        Scenes.Contact(red, "OnCollisionEnter2D", left.gameObject, new Vector2(x, 0));
        Scenes.Frames(5);
        Assert.Equal(1f, left.curValue, 4);
        Assert.Equal(-1f, left.transform.position.x, 4);
        Assert.Equal(x - 1, red.transform.position.x, 4);
        Assert.Equal(-1f, right.transform.position.y, 4);

        // Stepping off clears red's parent and stops the left item at curValue 1.
        Scenes.Contact(red, "OnCollisionExit2D", left.gameObject);
        Assert.Null(red.transform.parent);
        Scenes.Frames(5);
        Assert.Equal(1f, left.curValue, 4);

        // Riding the right item brings both values back to 0. Riding left again for 30 frames of
        // 0.13 seconds runs curValue up to maxValue 4, where the item stays still.
        Scenes.Contact(red, "OnCollisionEnter2D", right.gameObject, new Vector2(x, 0));
        Scenes.Frames(20);
        Assert.Equal(0f, right.curValue);
        Assert.Equal(0f, right.transform.position.y, 4);
        Scenes.Contact(red, "OnCollisionEnter2D", left.gameObject, new Vector2(x, 0));
        Scenes.Frames(30, 0.13f);
        Assert.Equal(4f, left.curValue);
        Assert.Equal(-4f, left.transform.position.x, 4);
        Vector3 stopped = left.transform.position;
        Scenes.Frames(5);
        Assert.Equal(stopped, left.transform.position);
    }

    [Fact]
    public void PlankTiltsTowardTheTouchedSideAndEasesBack()
    {
        PropsWood wood = Wake(Prop<PropsWood>("Wood"));
        Scenes.Contact(wood, "OnCollisionEnter2D", red.gameObject, new Vector2(-1, 0));
        Scenes.Contact(wood, "OnCollisionStay2D", red.gameObject, new Vector2(-1, 0));
        Scenes.Frames(2);
        // A contact normal with x -1 tilts the plank to 30 degrees and one with x 1 to 330, which
        // is -30 read in the 0 to 360 range of localEulerAngles.
        Assert.Equal(30f, wood.transform.localEulerAngles.z, 4);
        Scenes.Contact(wood, "OnCollisionStay2D", red.gameObject, new Vector2(1, 0));
        Scenes.Frames(3);
        Assert.Equal(330f, wood.transform.localEulerAngles.z, 4);
        // Blue touching and leaving changes nothing while red is still on.
        Scenes.Contact(wood, "OnCollisionEnter2D", blue.gameObject, new Vector2(1, 0));
        Scenes.Contact(wood, "OnCollisionExit2D", blue.gameObject);
        Scenes.Frames(1);
        Assert.Equal(330f, wood.transform.localEulerAngles.z, 4);
        Scenes.Contact(wood, "OnCollisionExit2D", red.gameObject);
        Scenes.Frames(1);
        // Once the last body leaves, the plank eases back: one frame gives 339, and within 60
        // frames it is level, which reads near 0 or near 360.
        Assert.Equal(339f, wood.transform.localEulerAngles.z, 4);
        Scenes.Frames(60);
        Assert.True(wood.transform.localEulerAngles.z > 359.9f || wood.transform.localEulerAngles.z < 0.1f);
    }

    [Fact]
    public void RopeHingesItsLinksInAChain()
    {
        GameObject prefabs = Scenes.Add("Prefabs");
        // The link template sits under an inactive parent, so it never wakes as a scene object.
        prefabs.SetActive(false);
        GameObject link = Scenes.Add("Link", prefabs.transform);
        link.AddComponent<HingeJoint2D>();
        link.AddComponent<Rigidbody2D>();
        Rope rope = Prop<Rope>("Rope");
        rope.Count = 3;
        rope.linkPre = link;
        rope.lockPre = Scenes.Add("Lock");
        Rigidbody2D previous = rope.lockPre.AddComponent<Rigidbody2D>();
        rope.WoodPre = Scenes.Add("Wood");
        rope.WoodPre.AddComponent<HingeJoint2D>();
        Wake(rope);
        // Waking makes Count links as children. Each link's hinge connects to the body before it,
        // starting from the lock's Rigidbody2D, and the wood's hinge connects to the last link.
        Assert.Equal(3, rope.transform.childCount);
        for (int i = 0; i < 3; i++)
        {
            Assert.Same(previous, rope.transform.GetChild(i).GetComponent<HingeJoint2D>().connectedBody);
            previous = rope.transform.GetChild(i).GetComponent<Rigidbody2D>();
        }
        Assert.Same(previous, rope.WoodPre.GetComponent<HingeJoint2D>().connectedBody);
    }
}
