/*
 * A user control that exposes two bindable dependency properties, a collection of
 * KpiRulesStackedModel items and a StatType. A parent view can bind data into it through these
 * properties.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using VelsaRo.GuiPart.Models;

namespace VelsaRo.GuiPart.Views.Components {
	public partial class KpiViewTable : UserControl {
		/// <summary>
		/// Registered without metadata, so RulesList defaults to null and StatType defaults to its
		/// enum default, and neither has a change callback. The wrapper properties below only
		/// forward to GetValue and SetValue.
		/// </summary>
		public static readonly DependencyProperty RulesListProperty = DependencyProperty.Register("RulesList", typeof(ObservableCollection<KpiRulesStackedModel>), typeof(KpiViewTable));
		public static readonly DependencyProperty StatTypeProperty = DependencyProperty.Register("StatType", typeof(StatType), typeof(KpiViewTable));

		public ObservableCollection<KpiRulesStackedModel> RulesList {
			get { return (ObservableCollection<KpiRulesStackedModel>)GetValue(RulesListProperty); }
			set { SetValue(RulesListProperty, value); }
		}

		public StatType StatType {
			get { return (StatType)GetValue(StatTypeProperty); }
			set { SetValue(StatTypeProperty, value); }
		}

		public KpiViewTable() {
			InitializeComponent();
		}
	}
}
