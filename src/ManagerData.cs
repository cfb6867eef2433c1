/*
 * Holds a version and description record, created empty with each instance.
 */
using UnityEngine;
using InterSource;

public class ManagerData {
	public struct Data {
		public string version;
		public string description;
	}
	public Data info = new Data();
}
