/*
 * Sends one request to each URL in turn with the same optional form, stopping at the first that
 * completes without error. Connect resets the index and failed list, SubConnect moves to the next
 * URL or hands every failed request to the failure handler once the list runs out, and TryUrl runs
 * each request as a coroutine on the given MonoBehaviour. An empty URL array calls the failure
 * handler at once with an empty list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public delegate void OneSuccessedHandler(WWW www);

public delegate void AllFailedHandler(List<WWW> wwwList);

public class TryAllUrls {
	private MonoBehaviour mRunner;
	private string[] mUrls;
	private WWWForm mForm;
	private OneSuccessedHandler mSuccess;
	private AllFailedHandler mFailed;
	private List<WWW> mFailedList;
	private int mUrlIndex;

	public TryAllUrls (MonoBehaviour runner, string[] urls, WWWForm form, OneSuccessedHandler successHandler, AllFailedHandler failedHandler) {
		this.mRunner = runner;
		this.mUrls = urls;
		this.mForm = form;
		this.mSuccess = successHandler;
		this.mFailed = failedHandler;
		this.mFailedList = new List<WWW>();
		this.mUrlIndex = -1;
	}

	public void Connect () {
		this.mUrlIndex = -1;
		this.mFailedList = new List<WWW>();
		this.SubConnect(null);
	}

	private void SubConnect(WWW www) {
		this.mUrlIndex++;
		if (0 <= this.mUrlIndex && this.mUrlIndex < this.mUrls.Length) {
			this.mRunner.StartCoroutine(this.TryUrl(this.mUrls[this.mUrlIndex]));
		}else{
			this.mFailed(this.mFailedList);
		}
	}

	IEnumerator TryUrl(string url) {
		WWW www;
		// A null form sends a GET; otherwise the form is posted.
		if (this.mForm == null) {
			www = new WWW(url);
		} else {
			www = new WWW(url, this.mForm);
		}
		//-----------------------wait result-------------------------
		yield return www;
		if (www.error == null) {
			this.mSuccess(www);
		} else {
			this.mFailedList.Add(www);
			this.SubConnect(www);
		}
	}
}
