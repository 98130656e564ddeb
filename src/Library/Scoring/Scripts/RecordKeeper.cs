/*
 * Keeps the game's DataRecords in a persistent singleton, indexed by name and zeroed on Awake.
 * Messenger messages reset the Game or Level slot on a new game or level and copy the Global slot
 * from and to the Evvivan profile on login and save. AddTo adds to every slot, while Save writes a
 * value into each slot it beats.
 */
using System;
using System.Collections;

using UnityEngine;

[System.Serializable]
[AddComponentMenu("Library/Scoring/Record Keeper")]
public class RecordKeeper : MonoBehaviour {
	public DataRecord[] records;
	
	public Hashtable lookup;
	
	public static RecordKeeper instance;
	public static RecordKeeper use;
	
	public RecordKeeper() {
		this.lookup = new Hashtable();
	}
	
	public void Awake() {
		if(instance) {
			Destroy(this.gameObject);
			return;
		}
		instance = this;
		use = this;
		// DontDestroyOnLoad on the component keeps its whole GameObject across scene loads.
		DontDestroyOnLoad(this);
		foreach(DataRecord r in records) {
			// A duplicate name overwrites the earlier entry, so only the last record with that
			// name is reachable through lookup.
			lookup[r.name] = r;
			// Replaces any serialized values, so every slot starts at zero.
			r.values = new float[3];
		}
	}
	
	public void Start() {
		// A duplicate destroyed in Awake must not register as a listener.
		if(instance != this) return;
		Messenger.instance.Listen("evvivan",this);
		Messenger.instance.Listen("game",this);
	}
	
	public void NewGame() {
		foreach(DataRecord r in records) {
			r.SetValue(EnumRecordScope.Game,0);
		}
	}
	
	public void NewLevel() {
		foreach(DataRecord r in records) {
			r.SetValue(EnumRecordScope.Level,0);
		}
	}
	
	public DataRecord Get(string name) {
		return GetRecord(name);
	}
	
	public float GetValue(string name, EnumRecordScope scope) {
		DataRecord record = GetRecord(name);
		if(record == null) return 0.0f;
		else return record.GetValue(scope);
	}
	
	public float GetValue(string name) {
		return GetValue(name,EnumRecordScope.Level);
	}
	
	public DataRecord AddTo(string name, float value) {
		DataRecord record = GetRecord(name);
		if(record == null) {
			Debug.LogWarning("Unknown record: "+name);
			return null;
		} else {
			// One AddTo call raises the Level, Game and Global slots together.
			for(int i = 0; i < record.values.Length; i++) {
				record.values[i] = record.values[i] + value;
			}
			return record;
		}
	}
	
	public DataRecord AddTo(string name) {
		return AddTo(name, 1.0f);
	}
	
	public int Save(string name, float value) {
		DataRecord record = GetRecord(name);
		if(record == null) return 0;
		int r = 0;
		if(record.lowIsBetter) {
			for(int i = 0; i < record.values.Length; i++) {
				// With lowIsBetter a zero slot counts as empty and is always filled. r ends as the
				// highest replaced index plus one: beating only slots 0 and 1 returns 2, and 0
				// means nothing changed.
				if(value < record.values[i] || record.values[i] == 0) {
					record.values[i] = value;
					r = i+1;
				}
			}
		} else {
			for(int i = 0; i < record.values.Length; i++) {
				if(value > record.values[i]) {
					record.values[i] = value;
					r = i+1;
				}
			}
		}
		return r;
	}
	
	public string SerializeRecords(EnumRecordScope scope) {
		string s = string.Empty;
		// Each record becomes its name, formatted value and raw value joined by "{*}", followed by
		// "{|}".
		foreach(DataRecord r in records) s += r.name+"{*}"+r.GetString(scope)+"{*}"+Helpers.GenericToString(r.GetValue(scope))+"{|}";
		return s;
	}

	public string SerializeRecords() {
		return SerializeRecords(EnumRecordScope.Game);
	}

	public void _NewGame(MessageNewGame msg) {
		NewGame();
	}
	
	public void _NewLevel(MessageNewLevel msg) {
		NewLevel();
	}
	
	public void _EvvivanLogin(MessageEvvivanLogin msg) {
		foreach(DataRecord r in records) {
			if(r.type == EnumRecordType.Int) r.SetValue(EnumRecordScope.Global, msg.profile.GetInt(r.name, 0));
			else r.SetValue(EnumRecordScope.Global, msg.profile.GetFloat(r.name, 0f));
		}
	}
	
	public void _EvvivanSaveProfile(MessageEvvivanSaveProfile msg) {
		foreach(DataRecord r in records) {
			// The cast truncates toward zero, and checked throws if the float is outside the int
			// range.
			if(r.type == EnumRecordType.Int) msg.profile.SetInt(r.name, checked((int)r.GetValue(EnumRecordScope.Global)));
			else msg.profile.SetFloat(r.name, r.GetValue(EnumRecordScope.Global));
		}
	}
	
	private DataRecord GetRecord(string name) {
		DataRecord r = lookup[name] as DataRecord;
		if(r != null) return r;
		else {
			Debug.LogWarning("StatKeeper unknown name in Get(): "+name,this);
			return null;
		}
	}
}
