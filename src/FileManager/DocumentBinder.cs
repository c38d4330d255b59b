using System;
using System.Collections;
using System.Runtime.Serialization;

namespace Requirements.FileManager
{
	/// <summary>
	/// Lets MainForm.OpenDocument's formatter make only the types that SaveDocument writes, so a
	/// document file received from someone else can create no other object.
	/// </summary>
	public class DocumentBinder : SerializationBinder
	{
		static Type[] documentTypes = { typeof(FileDataRow_1_0), typeof(ArrayList), typeof(Hashtable), typeof(int), typeof(bool), typeof(DateTime) };

		public override Type BindToType(string assemblyName, string typeName)
		{
			foreach(Type type in documentTypes)
			{
				if(type.FullName == typeName)
					return type;
			}
			throw new SerializationException("A document holds no " + typeName + ".");
		}
	}
}
