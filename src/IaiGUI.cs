using UnityEngine;

/// <summary>
/// Udostępnia podstawowe interfejsy do ustawiania wszystkich komponentów iGUI
/// Must be present in all iGUI components.
/// </summary>
public interface IaiGUI {
	/// <summary>
	/// Change transition of the component from invisible to visible
	/// </summary>
	void TransitionIn();
		
	/// <summary>
	/// Change transition of the component from visible to invisible
	/// </summary>
	void TransitionOut();

	/// <summary>
	/// Enables or disables input from all child controls
	/// </summary>
	bool functional {
		// When false, input from all child controls is disabled.
		get; set;
	}

	/// <summary>
	/// Show or hide all child gui controls
	/// </summary>
	bool visible {
		// Hides or shows all child controls.
		get; set;
	}
}
