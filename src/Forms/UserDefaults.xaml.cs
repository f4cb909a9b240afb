using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using DataAccess.Entity;
using Newtonsoft.Json;
using ixrano.Common;
using DataAccess.Context;
using Telerik.Windows.Controls;

namespace ixrano.Forms
{
    public partial class UserDefaults
    {
        #region Constructors
        public UserDefaults()
        {
            InitializeComponent();
            // The global unit setting applies first, and a saved Units value from the file then
            // overrides it.
            IsMetric.IsChecked = g.IsMetric;
            BinduserDefaults();
        }
        private void Skill_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           // Tag holds the 1-based skill, so index 0 gives 1 and a cleared selection (index -1)
           // gives 0. Tag is set only here, so Continue saves a skill only after this event has
           // fired.
           Skill.Tag = Skill.SelectedIndex+1;
        }    
        #endregion

        #region Methods
        /// <summary>
        /// Bind UserDefaults to Textboxes
        /// </summary>
        private void BinduserDefaults()
        {
            // This is the same path that Continue_OnClick writes and PriceQuoteSetup reads. If the
            // file is missing, every control keeps its initial value.
            var fileName = GetLocationPath.LocationPath+ "\\Images\\JsonUserDefaults\\UserDefaults.json"; 
            if (File.Exists(fileName))
            {
                using (var read = new StreamReader(fileName))
                {
                    var userDefaults = JsonConvert.DeserializeObject<DataAccess.Entity.UserDefaults>(read.ReadToEnd());
                    Name.Text = userDefaults.Name;
                    Company.Text =userDefaults.Company;
                    Address.Text = userDefaults.Address;
                    CityStZip.Text = userDefaults.CityStZip;
                    Phone.Text = userDefaults.Phone;
                    Email.Text =userDefaults.Email;
                    Other.Text = userDefaults.Other;
                    OpenRowPrice.Value= userDefaults.OpenRowPrice;                 
                    ClosedRowPrice.Value= userDefaults.ClosedRowPrice;
                    GrossSegmentsPrice.Value= userDefaults.GrossSegmentsPrice;
                    PaintedSegmentsPrice.Value= userDefaults.PaintedSegmentsPrice;
                    FeatureSegmentPrice.Value= userDefaults.FeatureSegmentPrice;
                    ExoticUpchargeDollars.Value= userDefaults.ExoticUpchargeDollars;
                    IsMetric.IsChecked = userDefaults.Units;
                    if (userDefaults.Skill != null)
                    {
                        // The stored skill is 1-based, so a saved 3 selects index 2.
                        Skill.SelectedIndex = (Convert.ToInt32(userDefaults.Skill - 1));
                    }

                }
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Continue Button for saving User Defaults information in json using click event
        /// </summary>
        private void Continue_OnClick(object sender, RoutedEventArgs e)
        {
            DataAccess.Entity.UserDefaults userDefaults = new DataAccess.Entity.UserDefaults();
            userDefaults.Name = Name.Text.Trim();
            userDefaults.Company = Company.Text.Trim();
            userDefaults.Address = Address.Text.Trim();
            userDefaults.CityStZip = CityStZip.Text.Trim();
            userDefaults.Phone = Phone.Text.Trim();
            userDefaults.Email = Email.Text.Trim();
            userDefaults.Other = Other.Text.Trim();         
            userDefaults.OpenRowPrice = (OpenRowPrice.Value);                 
            userDefaults.ClosedRowPrice = (ClosedRowPrice.Value);
            userDefaults.GrossSegmentsPrice = (GrossSegmentsPrice.Value);
            userDefaults.PaintedSegmentsPrice = (PaintedSegmentsPrice.Value);
            userDefaults.FeatureSegmentPrice = (FeatureSegmentPrice.Value);
            userDefaults.ExoticUpchargeDollars = (ExoticUpchargeDollars.Value);
            userDefaults.Units = IsMetric.IsChecked;
            if (Skill.Tag != null)
            {
                userDefaults.Skill = (Convert.ToInt32(Skill.Tag));
            }

            // File.CreateText replaces the whole file, and its folder must already exist. Every
            // field is rewritten from the form.
            using (StreamWriter file = File.CreateText(GetLocationPath.LocationPath+ "\\Images\\JsonUserDefaults\\UserDefaults.json"))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Serialize(file, userDefaults);
            }
            g.IsAlreadyExecuted = false;
            // IsChecked is nullable, and comparing with true turns an indeterminate state into
            // false.
            g.IsMetric =IsMetric.IsChecked==true;
            Close();
                }
        /// <summary>
        /// cancel Button for closing  User Defaults 
        /// </summary>
        private void Cancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void IsMetric_OnClick(object sender, RoutedEventArgs e)
        {
           
        }

        #endregion

        
    }
}
