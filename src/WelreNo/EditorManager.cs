using System.Collections.Generic;
using UnityEngine;

namespace WelreNo
{
	/**
	 * \class AbsTool
	 * \brief AbsTool : Classe abstraite. Les classes héritant de celle ci sont destinées à etre directement insérées
	 * dans un objet possédant un composant EditorManager.AbsTool propose un fonctionnement basique pour l'édition de ce listing.
	 */
	[RequireComponent(typeof(EditorManager))]
	[ExecuteInEditMode]
	public abstract class AbsTool : MonoBehaviour
	{
		/**
		 * \enum TOOL_BEHAVIOUR
		 * \brief TOOL_BEHAVIOUR : si  TB_BG alors l'outil sera rendu en arrière plan comme un background préalable à la scene
		 * si TB_ONLY alors l'outil sera le seul visible, tous les autres éléments seront masqués
		 * si TB_ONCE l'outil ne sera visible qu'une seule fois au début du jeux
		 * si TB_NONE ne mélangera aucun effet et sera donc inutile 
		 * 
		 */
		public enum TOOL_BEHAVIOUR
		{
			/// <summary>
			/// TB_NONE is -1, so TB_BG, TB_ONLY and TB_ONCE take 0, 1 and 2.
			/// </summary>
			TB_NONE = -1,
			TB_BG,
			TB_ONLY,
			TB_ONCE
		}
	
		/**
		 * \brief toolName : le nom par défaut de l'outil. Sera affiché dans les messages d'erreur
		 */
		[System.NonSerialized]
		public string toolName = "Unnamed";
		/**
		 * \brief isEnable : "Marche" à l'init si true
		 */
		[System.NonSerialized]
		public bool isEnable = false;
		/**
		 * \var bool __initiate Détermine si l'outil est inscrit sur le manager ou pas
		 * \var TOOL_BEHAVIOUR _behaviour Comportement a adopter pour le manager 
		 */
		private bool __initiate = false;
		/// <summary>
		/// Readonly, so a tool's behaviour is fixed by the value its subclass passes to the base
		/// constructor.
		/// </summary>
		public readonly TOOL_BEHAVIOUR _behaviour;  
	
		/// <summary>
		/// isEnable and toolName are not serialized, so every instance starts with these
		/// constructor values.
		/// </summary>
		public AbsTool(string n, TOOL_BEHAVIOUR tb)
		{
			_behaviour = tb;
			toolName = n;
			isEnable = true;
		}
	
		/**
		 * \brief Init : Fonction à appeler pour initialiser les paramètres par défaut de l'outil.
		 */
		public void Init()
		{
			// The flag keeps a tool from registering twice with the manager.
			if(!__initiate)
			{
				lock(this)
				{
					// Set before the lookup, so a missing EditorManager is logged once and not
					// retried until Uninit clears the flag.
					__initiate = true;
					EditorManager em = base.gameObject.GetComponent<EditorManager>();
					if(em != null)
					{
						em.AddTool(this);
					}
					else 
					{    
						Debug.LogError("Component EditorManager required!");
				    }
				}
			}
		}
		/**
		 * \brief Uninit 
		 */
		public void Uninit()
		{
			lock(this)
			{
				EditorManager em = base.gameObject.GetComponent<EditorManager>();
				if(em != null)
				{ 
					em.DelTool(this);
				}
				// Cleared even when no manager is found, so that Init can register again.
				__initiate = false;
			}
		}
	}

	/**
	 * \class EditorManager
	 * \brief EditorManager : Tient la liste des outils inscrits sur l'objet. Désactivé en jeu.
	 */
	[ExecuteInEditMode]
	public class EditorManager : MonoBehaviour
	{
		public bool inWindow;
		private List<AbsTool> __tools = new List<AbsTool>();
		[System.NonSerialized]
		public float newWidth = -1f;
		[System.NonSerialized]
		public float inspectorWidth = -1f;

		public static List<UnityEngine.Object> unloadObjects = new List<UnityEngine.Object>();

		void Awake()
		{
			// In play mode the whole object is deactivated, so the registered tools never run in
			// the game.
			if(Application.isPlaying)
			{
				gameObject.SetActive(false);
			}
		}

		public void AddTool(AbsTool ab)
		{
			__tools.Add(ab);
		}

		public void DelTool(AbsTool ab)
		{
			// List.Remove drops only the first matching entry. Init's guard keeps one entry per
			// tool.
			__tools.Remove(ab);
		}

		public List<AbsTool> GetTools()
		{
			// Returns the live list, not a copy, so callers that change it change the registry.
			return __tools;
		}
	}
}
