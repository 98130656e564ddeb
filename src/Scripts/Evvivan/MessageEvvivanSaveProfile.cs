/*
 * Message subclass, also built with base argument "evvivan", that holds the EvvivanProfile passed
 * to its constructor.
 */
using System;
using UnityEngine;

[Serializable]
public class MessageEvvivanSaveProfile : Message
{
	public EvvivanProfile profile;

	public MessageEvvivanSaveProfile( EvvivanProfile profile ) : base ("evvivan")
	{
		this.profile = profile;
	}

	public override void  Main(){}
}
