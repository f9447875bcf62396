// The host's part: one scene with every script in it, run for three seconds at 60 frames a second.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

static Transform Child(string name, Transform parent, Vector3 localPosition)
{
    Transform child = new GameObject(name).transform;
    child.parent = parent;
    child.localPosition = localPosition;
    return child;
}

// A character with a gun, and the shell that it shoots.
GameObject shellPrefab = Host.Prefab("Shell");
shellPrefab.AddComponent<BoxCollider>();
shellPrefab.AddComponent<Rigidbody>();
shellPrefab.AddComponent<Shell>();
GameObject character = new GameObject("Character");
character.AddComponent<CharacterController>();
CharController player = character.AddComponent<CharController>();
player.shellPrefab = shellPrefab;
player.gun = Child("gun", character.transform, new Vector3(0f, 1f, 0f));

// A car leaning 5 degrees to its right, with a visual wheel beside each wheel collider.
GameObject car = new GameObject("Car");
car.transform.position = new Vector3(0f, 0.6f, 10f);
car.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, -5f));
Rigidbody body = car.AddComponent<Rigidbody>();
TransmissionController transmission = car.AddComponent<TransmissionController>();
transmission.centerOfMass = Child("centerOfMass", car.transform, new Vector3(0f, -0.2f, 0f));
WheelCollider[] colliders = new WheelCollider[4];
Transform[] visuals = new Transform[4];
for (int i = 0; i < 4; i++)
{
    Vector3 local = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0f, i < 2 ? 1.2f : -1.2f);
    colliders[i] = Child("WheelCollider" + i, car.transform, local).gameObject.AddComponent<WheelCollider>();
    visuals[i] = Child("Wheel" + i, car.transform, Vector3.zero);
}
transmission.WheelColFront = colliders[..2];
transmission.WheelColRear = colliders[2..];
transmission.wheelsFront = visuals[..2];
transmission.wheelsRear = visuals[2..];
TransmissionAntiRollBar[] antiRollBars = new TransmissionAntiRollBar[2];
for (int axle = 0; axle < 2; axle++)
{
    antiRollBars[axle] = car.AddComponent<TransmissionAntiRollBar>();
    antiRollBars[axle].WheelL = colliders[axle * 2];
    antiRollBars[axle].WheelR = colliders[axle * 2 + 1];
}

// A gearbox whose gears stand in an H on the screen: R, 1, 3, 5 above and 2, 4 below, N between.
GameObject gearboxObject = new GameObject("Gearbox");
Animator animator = gearboxObject.AddComponent<Animator>();
ManualGearboxUnity gearbox = gearboxObject.AddComponent<ManualGearboxUnity>();
gearbox.gearR = Child("R", gearboxObject.transform, new Vector3(50f, 200f, 0f));
gearbox.gearN = Child("N", gearboxObject.transform, new Vector3(125f, 150f, 0f));
gearbox.gear1 = Child("1", gearboxObject.transform, new Vector3(100f, 200f, 0f));
gearbox.gear2 = Child("2", gearboxObject.transform, new Vector3(100f, 100f, 0f));
gearbox.gear3 = Child("3", gearboxObject.transform, new Vector3(150f, 200f, 0f));
gearbox.gear4 = Child("4", gearboxObject.transform, new Vector3(150f, 100f, 0f));
gearbox.gear5 = Child("5", gearboxObject.transform, new Vector3(200f, 200f, 0f));
gearbox.OnGearboxPress.AddListener(gear => Console.WriteLine($"Gear applied:  {gear}"));

// A meter with its arrow.
MeterUnity meter = new GameObject("Meter").AddComponent<MeterUnity>();
meter.arrow = Child("Arrow", meter.transform, Vector3.zero);

// A UI root with its camera on a 1000 x 600 screen, and an anchor on the screen's right half.
GameObject uiRoot = new GameObject("UI Root");
uiRoot.AddComponent<UIRoot>();
Camera uiCamera = Child("Camera", uiRoot.transform, Vector3.zero).gameObject.AddComponent<Camera>();
uiCamera.pixelRect = new Rect(0f, 0f, 1000f, 600f);
uiCamera.orthographic = true;
UIAnchorCollider anchor = Child("Anchor", uiRoot.transform, Vector3.zero).gameObject.AddComponent<UIAnchorCollider>();
anchor.side = UIAnchorCollider.Side.Right;

// An inventory: a database of three items, a hero that equips items 0, 2 and the unknown 7 at
// start, and a button that equips a random item on the hero.
InvDatabase database = new GameObject("Database").AddComponent<InvDatabase>();
for (int level = 1; level <= 3; level++)
    database.items.Add(new InvBaseItem { minItemLevel = level * 10, maxItemLevel = level * 10 + 5 });
GameObject hero = new GameObject("Hero");
InvEquipment equipment = hero.AddComponent<InvEquipment>();
hero.AddComponent<EquipItems>().itemIDs = new[] { 0, 2, 7 };
EquipRandomItem button = new GameObject("Button").AddComponent<EquipRandomItem>();
button.equipment = equipment;

meter.SetValue(0.75f);
for (int frame = 0; frame < 180; frame++)
{
    player.OnMove(new Vector2(0f, 1f));
    player.OnRotate(new Vector2(1f, 0f));
    if (frame == 10 || frame == 90) player.Shoot();
    if (frame == 30) Input.buttonsHeld.Add("Jump");
    if (frame == 31) Input.buttonsHeld.Remove("Jump");
    if (frame == 30) Input.keysDown.Add(KeyCode.R);
    if (frame == 90) ((IPointerDownHandler)gearbox).OnPointerDown(new PointerEventData { position = new Vector2(110f, 110f) });
    if (frame == 60) button.SendMessage("OnClick");
    transmission.Move(0.5f, 1f, frame < 170 ? 0f : 0.5f);
    Host.Step(1f / 60f);
}

Console.WriteLine($"Character at {character.transform.position}, facing {character.transform.rotation.eulerAngles.y:F1} degrees; shells alive: {Host.objects.Count(o => o.GetComponent<Shell>() != null)}");
Console.WriteLine($"Gear {gearbox.GetGear()}, Animator GearNumber {animator.GetInteger("GearNumber")}");
Console.WriteLine($"Meter value {meter.GetValue():F2}, arrow at {meter.arrow.rotation.eulerAngles.z:F1} degrees");
for (int i = 0; i < 4; i++)
    Console.WriteLine($"Wheel {i}: steer {colliders[i].steerAngle}, motor {colliders[i].motorTorque:F2}, brake {colliders[i].brakeTorque}, pose {visuals[i].position} turned {visuals[i].rotation.eulerAngles.y:F1} degrees");
foreach ((Vector3 force, Vector3 position) in body.forces.TakeLast(4))
    Console.WriteLine($"Anti-roll force {force} at {position}");
Console.WriteLine($"Anchor at {anchor.transform.position}, collider {anchor.GetComponent<BoxCollider>().size}");
foreach (InvGameItem item in equipment.equippedItems)
    Console.WriteLine($"Equipped item {item.id}: quality {(int)item.quality}, level {item.itemLevel}");
