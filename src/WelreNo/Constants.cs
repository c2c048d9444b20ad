namespace WelreNo
{
	/// <summary>
	/// Classe contenant des constantes, min et max de différentes caractéristiques.
	/// </summary>
	public static class Constants
	{
		/// <summary>
		/// Valeur maximale d'accélération des unités.
		/// </summary>
		public const float maxAcceleration = 10000f;
		/// <summary>
		/// Valeur maximale d'accélération latérale des unités.
		/// </summary>
		public const float maxLateralAcceleration = 10000f;
		/// <summary>
		/// Valeur maximale de vitesse des unités.
		/// </summary>
		public const float maxSpeed = 10000f;
		/// <summary>
		/// Valeur maximale de rayon de collision des unités.
		/// </summary>
		public const float maxRadius = 10000f;
		/// <summary>
		/// Valeur maximale des PQ des unités.
		/// </summary>
		public const float maxPQValue = 1000000f;
		/// <summary>
		/// Valeur minimale de régénération de PQ des unités.
		/// </summary>
		public const float minPQRegen = -1000000f;
		/// <summary>
		/// Valeur maximale de régénération de PQ des unités.
		/// </summary>
		public const float maxPQRegen = 1000000f;
		/// <summary>
		/// Valeur maximale de portée de vue des unités.
		/// </summary>
		public const float maxSightRange = 10000f;
		/// <summary>
		/// Valeur maximale de temps de chargement de compétence.
		/// </summary>
		public const float maxCastTime = 10000f; 
		/// <summary>
		/// Valeur minimale de dégats infligées par les compétences.
		/// </summary>
		public const float minDamage = -10000f;
		/// <summary>
		/// Valeur maximale de dégats infligées par les compétences.
		/// </summary>
		public const float maxDamage = 10000f;
		/// <summary>
		/// Valeur maximale d'intervalle entre les dégats infligés par les compétences.
		/// </summary>
		public const float maxInterval = 10000f;
		/// <summary>
		/// Valeur maximale de temps d'attente entre les dégats infligés par les compétences.
		/// </summary>
		public const float maxWaitTime = 10000f;
		/// <summary>
		/// Valeur minimale de délai de recharge d'utilisation des compétences.
		/// </summary>
		public const float minCooldown = 0.01f;
		/// <summary>
		/// Valeur maximale de délai de recharge d'utilisation des compétences.
		/// </summary>
		public const float maxCooldown = 10000f;
		/// <summary>
		/// Valeur maximale de durée.
		/// </summary>
		public const float maxDuration = 10000f;
		/// <summary>
		/// Valeur maximale de portée des compétences.
		/// </summary>
		public const float maxRange = 10000f;
		/// <summary>
		/// Valeur maximale d'angle.
		/// </summary>
		public const float maxAngle = 180f;
		/// <summary>
		/// Valeur minimale de l'indice d'une caractéristique personnalisée.
		/// </summary>
		public const float minCharacteristic = -1000f;
		/// <summary>
		/// Valeur maximale de l'indice d'une caractéristique personnalisée.
		/// </summary>
		public const float maxCharacteristic = 1000f;
		/// <summary>
		/// Valeur minimale de points d'armure d'une unité.
		/// </summary>
		public const int minArmor = -300;
		/// <summary>
		/// Valeur maximale de points d'armure d'une unité.
		/// </summary>
		public const int maxArmor = 300;
		/// <summary>
		/// Valeur maximale de munition d'une unité.
		/// </summary>
		public const int maxAmmo = 1000;
		/// <summary>
		/// Nombre minimal de caractères pour les noms des unités et des compétences.
		/// </summary>
		public const int minNameLength = 3;
		/// <summary>
		/// Nombre maximal de caractères pour les noms des unités et des compétences.
		/// </summary>
		public const int maxNameLength = 30;
		/// <summary>
		/// Niveau minimal d'une unité ou d'une compétence.
		/// </summary>
		public const int minLevel = 0;
		/// <summary>
		/// Niveau maximal d'une unité ou d'une compétence.
		/// </summary>
		public const int maxLevel = 100;
		/// <summary>
		/// Nombre maximal d'instances.
		/// </summary>
		public const int maxInstances = 10000;
	}
}
