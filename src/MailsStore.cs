/*
 * Keeps the mail lists saved locally and merges server updates into them. The constructor loads
 * any saved copy, saves it and registers for five mail actions. Each action is ignored if its
 * version matches. Otherwise a full payload clears all lists, RefreshMails merges each list by id,
 * and entries flagged _delete are removed before SetData. Clear resets everything and sets the
 * version back to -1.
 */
using Norvotor;
using System.Collections.Generic;
using FullSerializer;
using System;

public class MailsStore:PlayerPrefsStore<MailsConfig>
{
	public const string KEY = "Mails";
	public MailsStore( Dispatcher d ) : base(d,KEY){
		data = new MailsConfig ();
		if (exists) {
			try{
				Load ();
			}catch( Exception e ){
				// A failed load is reported and construction goes on to Save.
				App.raven.CaptureError( e.ToString() );
			}
		}
		Save ();
		Register (HandleAction);
	}

	void HandleAction (int t, object d)
	{
		switch( t ){
		case ActionType.SET_MAIL_FROM_SERVER:
		case ActionType.SET_OPEN_MAIL_FROM_SERVER:
		case ActionType.SET_CLAIM_MAIL_FROM_SERVER:
		case ActionType.SET_APPROVE_ENERGY_FROM_SERVER:
		case ActionType.SET_RM_MAIL_FROM_SERVER:{
				var dict = (d as fsData).AsDictionary;
				// The payload keys here are string literals, not DataKey constants; "v" is
				// required.
				long v = dict ["v"].AsInt64;

				if( v != data.v ){
					data.v = v;
					// A full payload clears all three lists, so the lists it sends replace the old
					// ones.
					if( dict.ContainsKey("full") && dict["full"].AsBool ){
						data.system.Clear();
						data.energy.Clear();
						data.energyRequest.Clear();
					}

					RefreshMails( dict );

					// Removal runs after the merge, so a mail flagged _delete in this payload is
					// updated and then dropped.
					data.system.RemoveAll( obj=> obj._delete );
					data.energy.RemoveAll( obj=> obj._delete );
					data.energyRequest.RemoveAll(obj=> obj._delete);

					SetData( data );
				}
			}
			break;
		}
	}
	/// <summary>
	/// For each list present in the payload, a mail with a known id is updated in place and a new
	/// id is appended. Lists not sent stay unchanged, and an entry without an id throws.
	/// </summary>
	void RefreshMails( Dictionary<string,fsData> dict ){
		if( dict.ContainsKey("system") ){
			var systemList = dict["system"].AsList;
			foreach (var systemData in systemList) {
				var id = (int)systemData.AsDictionary ["id"].AsInt64;
				var index = data.system.FindIndex ( mail => mail.id == id );
				if (index != -1) {
					data.system [index].Update (systemData.AsDictionary);
				} else {
					data.system.Add (new MailConfig (systemData.AsDictionary));
				}
			}
		}

		if( dict.ContainsKey("energy") ){
			var energyList = dict["energy"].AsList;
			foreach( var energyData in energyList ){
				var id = (int)energyData.AsDictionary["id"].AsInt64;
				var index = data.energy.FindIndex( mail => mail.id == id );
				if( index != -1 ){
					data.energy[index].Update( energyData.AsDictionary);
				}else{
					data.energy.Add( new MailConfig( energyData.AsDictionary ) );
				}
			}
		}

		// Both "energy_request" and "energyRequest" feed the same list. If both are sent, the
		// second pass updates the ids the first added.
		if (dict.ContainsKey ("energy_request")) {
			var energyRequestList = dict ["energy_request"].AsList;
			foreach (var energyRequestData in energyRequestList) {
				var id = (int)energyRequestData.AsDictionary ["id"].AsInt64;
				var index = data.energyRequest.FindIndex (mail => mail.id == id);
				if (index != -1) {
					data.energyRequest [index].Update (energyRequestData.AsDictionary);
				} else {
					data.energyRequest.Add (new MailConfig (energyRequestData.AsDictionary));
				}
			}
		}

		if (dict.ContainsKey ("energyRequest")) {
			var energyRequestList = dict ["energyRequest"].AsList;
			foreach (var energyRequestData in energyRequestList) {
				var id = (int)energyRequestData.AsDictionary ["id"].AsInt64;
				var index = data.energyRequest.FindIndex (mail => mail.id == id);
				if (index != -1) {
					data.energyRequest [index].Update (energyRequestData.AsDictionary);
				} else {
					data.energyRequest.Add (new MailConfig (energyRequestData.AsDictionary));
				}
			}
		}
	}

	/// <summary>
	/// Counts system mails whose doneAt is 0. Example: doneAt values 0, 0 and a set time give 2.
	/// The energy lists are not counted.
	/// </summary>
	public int unreadSystemCount{
		get{ return data.system.FindAll (mail => mail.doneAt == 0).Count; }
	}

	/// <summary>
	/// The fresh config has version -1, so the next server payload is accepted.
	/// </summary>
	public void Clear(){
		data = new MailsConfig ();
		SetData (data);
	}
}
