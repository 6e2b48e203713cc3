/*
 * Looks up display text for a token; implementations supply the mapping.
 */
using UnityEngine;

namespace EduUtils.Interface
{
	public interface ILanguageTable
	{
		string getText( string token );
	}
	
}
