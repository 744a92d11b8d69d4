/*
 * Starts the game from different saved states: the loading text, saving on pause and quit, the
 * daily item bonus worked out from the last leave time, and the one-time region lookup. The region
 * test runs a tiny HTTP server on a free loopback port and sets it as the default proxy. The
 * game's request is then answered locally, and the test counts it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class StartTest : TestGame
{
	[Fact]
	public void LoadingShowsItsTextThenTheMainMenu()
	{
		Start();

		Assert.Equal("Loading...", Host.LoadingText);
		Assert.True(InView("MainGUI"));
		Assert.False(Active("GameGUI"));
	}

	[Fact]
	public void PauseAndQuitSaveTheRecord()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		try {
			Start();
			RecordUtil.GetInstance().TipsItemCount = 7;
			Do("pause");
			Assert.NotEqual(string.Empty, PlayerPrefs.GetString(PrefName.LAST_LEAVE_TIME));

			PlayerPrefs.SetString(PrefName.LAST_LEAVE_TIME, string.Empty);
			// Saving under one culture's calendar and starting under another checks that the
			// record still loads with no bonus popup.
			CultureInfo.CurrentCulture = new CultureInfo("th-TH");
			Do("quit");
			CultureInfo.CurrentCulture = new CultureInfo("fa-IR");
			Start();
			Assert.Equal(7, RecordUtil.GetInstance().TipsItemCount);
			Assert.False(Active("BonusGUI"));
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
	}

	private void StartAfterLeaving(DateTime leaveTime, int tips, int clocks)
	{
		// Written in invariant culture, so it reads back the same under any test culture.
		PlayerPrefs.SetString(PrefName.LAST_LEAVE_TIME, leaveTime.ToString(CultureInfo.InvariantCulture));
		PlayerPrefs.SetInt(PrefName.ITEM_TIP_AMOUNT, tips);
		PlayerPrefs.SetInt(PrefName.ITEM_CLOCK_AMOUNT, clocks);
		Start();
	}

	[Fact]
	public void DailyBonusAddsItemsUpToTenAndShowsThePopup()
	{
		// A day away adds 3 of each item. From 8, only 2 fit under the cap of 10; at 10 nothing is
		// added and no popup shows.
		StartAfterLeaving(DateTime.Now.AddDays(-1), 3, 3);
		Assert.Equal(6, RecordUtil.GetInstance().TipsItemCount);
		Assert.True(Active("BonusGUI"));
		Assert.Equal("+3", Text("BonusGUI", "txtTip"));
		Assert.Equal("+3", Text("BonusGUI", "txtClock"));

		StartAfterLeaving(DateTime.Now.AddDays(-1), 8, 8);
		Assert.Equal(10, RecordUtil.GetInstance().ClockItemCount);
		Assert.Equal("+2", Text("BonusGUI", "txtTip"));

		StartAfterLeaving(DateTime.Now.AddDays(-1), 10, 10);
		Assert.False(Active("BonusGUI"));
	}

	[Fact]
	public void DailyBonusCountsWholeDaysAcrossTheNewYearAndPunishesAClockSetBack()
	{
		// Leaving at 23:00 on the last day of last year still counts as whole days away.
		StartAfterLeaving(new DateTime(DateTime.Now.Year - 1, 12, 31, 23, 0, 0), 3, 3);
		Assert.Equal(6, RecordUtil.GetInstance().TipsItemCount);

		// A leave time in the future takes 3 of each item away without going below zero: tips go
		// from 5 to 2 and clocks from 2 to 0, with no popup.
		StartAfterLeaving(DateTime.Now.AddDays(1), 5, 2);
		Assert.Equal(2, RecordUtil.GetInstance().TipsItemCount);
		Assert.Equal(0, RecordUtil.GetInstance().ClockItemCount);
		Assert.False(Active("BonusGUI"));
	}

	[Fact]
	public void RegionIsAskedForOnceAndStored()
	{
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		int requests = 0;
		Task.Run(() => {
			while (true) {
				using (TcpClient client = server.AcceptTcpClient()) {
					requests++;
					NetworkStream stream = client.GetStream();
					StreamReader request = new StreamReader(stream);
					// Reads header lines up to the blank line before answering.
					while (!string.IsNullOrEmpty(request.ReadLine())) {}
					// Content-Length 15 matches the length of the JSON body.
					byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 15\r\nConnection: close\r\n\r\n{\"region\":\"MY\"}");
					stream.Write(answer, 0, answer.Length);
				}
			}
		});
		IWebProxy proxy = HttpClient.DefaultProxy;
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
		try {
			PlayerPrefs.DeleteAll();
			Start();
			for (int i = 0; i < 500 && !PlayerPrefs.HasKey(PrefName.REGION); i++) {
				EngineHost.Frame();
				System.Threading.Thread.Sleep(10);
			}
			Assert.Equal("MY", PlayerPrefs.GetString(PrefName.REGION));

			// The second start finds the stored region and makes no request.
			Start();
			Wait(1);
			Assert.Equal(1, requests);
		} finally {
			HttpClient.DefaultProxy = proxy;
			server.Stop();
		}
	}
}
