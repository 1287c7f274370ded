/*
 * Reads and writes List<T> as XML: Load deserializes a TextAsset from Resources, and Save writes a
 * file path. Both give XmlSerializer every subclass of T in T's assembly, so derived elements
 * round-trip.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

public class Loader<T> {
	public List<T> Load(string resourceName)
	{
		// A missing or non-text resource leaves textAsset null, and the next line throws.
		var textAsset = Resources.Load(resourceName) as TextAsset;
		using (Stream stream = new MemoryStream(textAsset.bytes)) {
			// Not only instance of T.
			var types = typeof(T).Assembly.GetTypes().Where(t => t != typeof(T) && typeof(T).IsAssignableFrom(t)).ToArray();
			var serializer = new XmlSerializer(typeof(List<T>), types);

			return serializer.Deserialize(stream) as List<T>;
		}
	}

	public void Save(List<T> data, string fileName){
		var types = typeof(T).Assembly.GetTypes().Where(t => t != typeof(T) && typeof(T).IsAssignableFrom(t)).ToArray();
		var serializer = new XmlSerializer(typeof(List<T>), types);
		using (Stream stream = new FileStream(fileName, FileMode.Create)) {
			serializer.Serialize(stream, data);
		}
	}
}
