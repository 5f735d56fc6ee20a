/*
 * Serializable data classes whose public fields mirror server records for players, users,
 * institutions, regions, questions, items and messages, so Unity's serialization can fill them.
 */
using UnityEngine;
using System;

[Serializable]
public class Paplication {
	public int id;
	public string name;
	public string token;
}

[Serializable]
public class Pimages {
	public int id;
	public string name;
	public string image_dir;
}

[Serializable]
public class Pinstitution {
	public int id;
	public string name;
	public Pregion region;
}

/// <summary>
/// Pinstitution2 and Pregion2 repeat their counterparts with an added experience field.
/// </summary>
[Serializable]
public class Pinstitution2{
	public int id;
	public string name;
	public int experience;
	public Pregion region;
}

[Serializable]
public class Pinstitutions{
	/// <summary>
	/// Holds an array of institutions under a single field named response.
	/// </summary>
	public Pinstitution[]  response;
}

[Serializable]
public class Pitem {
	public int id;
	public string name;
	public string key;
	public Pplayer player;
	public int amount;
}

[Serializable]
public class Pkind {
	public int id;
	public string name;
}

[Serializable]
public class Pmessages {
	public int id;
	public string start;
	public string end;
	public string subject;
	public string message;
	public string url; 
	/// <summary>
	/// The empty constructor lets instances be created without a record to parse.
	/// </summary>
	public Pmessages(){}
	/// <summary>
	/// Builds a message from one '$'-separated record in the order id, start, end, subject,
	/// message, url. For example, "7$a$b$Version$Hi$" gives the subject "Version" and an empty url.
	/// A record with fewer than six fields throws IndexOutOfRangeException, and a non-numeric id
	/// throws FormatException.
	/// </summary>
	public Pmessages(string registro){
		string[] campos = registro.Split(new[] { '$' });
		id = int.Parse(campos[0]);
		start = campos[1];
		end = campos[2];
		subject = campos[3];
		message = campos[4];
		url = campos[5];
	}
}

[Serializable]
public class Pplayer {
	public int id;
	public int experience;
	public int coins;
	public Pinstitution institution;
	public Puser user;
	public Paplication Aplication;
	public string leyenda;
	public string avatar;
}

[Serializable]
public class Pquestion {
	public int id;
	public string statement;
	public int answer;
	public string option1;
	public string option2;
	public string option3;
	public string option4;
	public int difficulty;
	public int application_id;
	public Ptopic topic;
	public int kind_id;
	public Ptexts text;
	public Pimages image;
}

[Serializable]
public class Pregion {
	public int    id;
	public string name;
}

[Serializable]
public class Pregion2 {
	public int    id;
	public string name;
	public int experience;
}

[Serializable]
public class Ptexts{
	public int id;
	public string text;
}

[Serializable]
public class Ptopic {
	public int    id;
	public string name;
}

[Serializable]
public class Puser {
	public int    id;
	public string user;
	public string key;
}
