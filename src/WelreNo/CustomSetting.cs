namespace WelreNo
{
	/// <summary>
	/// Liste des paramètres disponibles au sein des compétences personnalisées.
	/// </summary>
	public enum CustomSetting
	{
		/// <summary>
		/// Members take values 0 to 4 in this order, and reordering changes what stored values
		/// mean.
		/// </summary>
		Team,
		PointQuantifier,
		Tag,
		State,
		Characteristic,
	}
}
