/*
 * Tests two helpers against the engine, each test starting from an emptied scene. The first is
 * screen capture, which writes numbered PNG files into a folder named by time under the current
 * directory. The second is an object pool, which hands out inactive clones and adds more when all
 * are in use. The capture test works in a fresh temporary directory and restores the old one
 * afterwards.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CaptureAndPoolTests
{
	public CaptureAndPoolTests()
	{
		Engine.Clear();
	}

	[Fact]
	public void ScreenCaptureNumbersTimedAndRequestedShotsTogether()
	{
		string before = Directory.GetCurrentDirectory();
		Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
		try
		{
			Screen.width = 64;
			Screen.height = 48;
			new GameObject("Capture").AddComponent<ScreenCapture>();
			// 80 frames are 1.6 seconds; by then exactly one automatic shot, 0.png, exists.
			Engine.RunFrames(80);
			string folder = Directory.GetDirectories("ScreenCaptures").Single();
			Assert.Matches(@"^\d\d-\d\d-\d\d \d{6}$", Path.GetFileName(folder));
			Assert.Equal(new[] { "0.png" }, Directory.GetFiles(folder).Select(Path.GetFileName));
			// The button stays held until the next test's Engine.Clear empties the set; the
			// requested shot takes the next number, 1.
			Input.held.Add("Screenshot");
			Engine.RunFrames(1);
			byte[] png = File.ReadAllBytes(Path.Combine(folder, "1.png"));
			// The test checks the opening PNG signature bytes, then the width and height, which
			// the IHDR chunk stores big-endian at offsets 16 and 20.
			Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
			Assert.Equal(64, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)));
			Assert.Equal(48, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
		}
		finally
		{
			Directory.SetCurrentDirectory(before);
		}
	}

	[Fact]
	public void ObjectPoolerHandsOutInactiveCopiesGrowsAndDisables()
	{
		GameObject prefab = new GameObject("Shot");
		prefab.AddComponent<SpriteRenderer>().color = Color.red;
		ObjectPooler pooler = new GameObject("Pool").AddComponent<ObjectPooler>();
		pooler.pooledObject = prefab;
		pooler.pooledAmount = 2;
		pooler.growAmount = 3;
		Engine.RunFrames(1);
		GameObject first = pooler.transform.GetChild(0).gameObject;
		SpriteRenderer copied = first.GetComponent<SpriteRenderer>();
		Assert.Equal("Shot(Clone)", first.name);
		Assert.False(first.activeSelf);
		Assert.NotSame(prefab.GetComponent<SpriteRenderer>(), copied);
		Assert.Same(first, copied.gameObject);
		Assert.Equal(Color.red, copied.color);

		Assert.Same(first, pooler.GetPooledObject());
		first.SetActive(true);
		pooler.GetPooledObject().SetActive(true);
		// Both starting copies are active, so the pool grows by three (children 2 to 4) and hands
		// out child 2.
		GameObject grown = pooler.GetPooledObject();
		Assert.Same(pooler.transform.GetChild(2).gameObject, grown);
		Assert.NotNull(pooler.transform.GetChild(4));
		Assert.Equal(new[] { first, pooler.transform.GetChild(1).gameObject }, pooler.GetActiveObjects());

		pooler.DisableAll();
		Assert.Empty(pooler.GetActiveObjects());
		for (int i = 0; i < 5; i++)
		{
			pooler.GetPooledObject().SetActive(true);
		}
		pooler.willGrow = false;
		Assert.Null(pooler.GetPooledObject());
		// Unlike DisableAll, this waits a frame: all five copies stay active until the next
		// RunFrames.
		pooler.SafeDisableAll();
		Assert.Equal(5, pooler.GetActiveObjects().Count);
		Engine.RunFrames(1);
		Assert.Empty(pooler.GetActiveObjects());
	}
}
