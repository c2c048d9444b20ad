/*
 * Named group of event counters: one float per Data index, all zero at construction.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using CloudSystem;

namespace WelreNo
{
	[Serializable]
	public class MetaDataManager
	{
		public class Data
		{
			public static readonly string[] names = {
				"Attack Damage",
				"Create",
				"Death",
			};
			public static readonly int OnAttackDamage = 0;
			public static readonly int OnCreate = 1;
			public static readonly int OnDeath = 2;
			/// <summary>
			/// Sizes the list; a new event needs an index below it and a matching entry in names.
			/// </summary>
			public static readonly int Total = 3;	// keep as last one
		}
		
		public string name;
		public List<float> metaData;
		
		public MetaDataManager(string _name)
		{
			name = _name;
			metaData = new List<float>(Data.Total);
			for(int i = 0; i < Data.Total; i++)
				metaData.Add(0);
		}
	}
}
