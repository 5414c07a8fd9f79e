// Stand-in for Firebase's Analytics Parameter.
namespace Firebase.Analytics
{
	public class Parameter
	{
		internal readonly string name;
		internal readonly string value;

		/// <summary>
		/// Only string values exist here; Firebase also takes long and double ones.
		/// </summary>
		public Parameter(string parameterName, string parameterValue)
		{
			name = parameterName;
			value = parameterValue;
		}
	}
}
