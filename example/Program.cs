// The start: plays Unity's part for one small scene and prints what the game's own scripts computed.
using System;
using UnityEngine;

// Silences Debug output so the console holds only the lines printed below.
Debug.unityLogger.logEnabled = false;
Host.Managers();
// The bullet template is marked as an asset and registered under a Resources path; its trigger
// BoxCollider and BulletCollider carry each hit.
var bullet = Loop.MarkAsset(new GameObject("Bullet", typeof(BoxCollider), typeof(MeshRenderer), typeof(Rigidbody), typeof(BulletCollider)));
bullet.GetComponent<BoxCollider>().isTrigger = true;
bullet.transform.localScale = Vector3.one * 0.3f;
Resources.Register("Bullets/Data/Bullet", bullet);
Host.Floor(new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40));
// The one function on offer: addition, x+c1, with the single constant 2.
var pick = Host.Pedestal(new Vector3(3, 0, 1.5f), Host.Function("addition", "x+c1", "", 2));
var cube = Host.NumberedCube("StaticCube", 4, new Vector3(3, 0.5f, 8));
var player = Host.Join(Host.PlayerPrefab(), 1, new Vector3(0, 0.5f, 0));
Loop.Run(0.5f);
Console.WriteLine($"Cube before: {Host.Face(cube)}   HUD: \"{Host.HudFunction(1)}\"");

var move = player.GetComponent<Movimiento>();
// A performed press carrying (1, 0) starts the walk; the zero vector sent half a second later ends
// it.
move.OnMove(Host.Press(new Vector2(1, 0)));
Loop.Run(0.5f);
move.OnMove(Host.Press(Vector2.zero));
Console.WriteLine($"Player walked to x = {player.transform.position.x:0.00}");

var eat = player.GetComponentInChildren<BulletEat>();
// A plain press with no value.
eat.OnThrowFunctionPress(Host.Press());
Loop.Run(1f);
Console.WriteLine($"Absorbed: {pick.transform.parent == eat.transform}   HUD: \"{Host.HudFunction(1)}\"");

player.GetComponent<Shoot>().ShootBullet(Host.Press());
Loop.Run(1f);
Console.WriteLine($"Cube after:  {Host.Face(cube)}");
